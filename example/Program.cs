// The host: does the engine's part for the game's scripts. It builds the three scenes in code with
// blank placeholder art, runs the frames and turns typed commands into button presses and drags.
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Runs commands line by line, reprinting the screen after each; it stops when input ends or a
    /// trimmed line reads quit.
    /// </summary>
    public static void Main()
    {
        Start();
        System.Console.Write(Show());
        string line;
        while ((line = System.Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Command(line);
            System.Console.Write(Show());
        }
    }

    /// <summary>
    /// One frame runs so each script's Start has run before the first screen is read; calling it
    /// again restarts the game, keeping objects marked DontDestroyOnLoad.
    /// </summary>
    public static void Start()
    {
        SceneManager.builders["StartScene"] = BuildStartScene;
        SceneManager.builders["HomeScene"] = () => new GameObject("HomeScene").AddComponent<HomeScene>();
        SceneManager.builders["GameScene"] = BuildGameScene;
        SceneManager.LoadScene("StartScene");
        Engine.RunFrame();
    }

    static void BuildStartScene()
    {
        new GameObject("Ads").AddComponent<Ads>();
        GameObject sound = new GameObject("AudioPlay");
        sound.AddComponent<AudioSource>();
        AudioPlay audioPlay = sound.AddComponent<AudioPlay>();
        foreach (string clip in new[] { "click", "right", "wrong" })
        {
            // The clips sit in non-public instance fields named clickClip, rightClip and
            // wrongClip; a missing one makes GetField return null and SetValue throw. PlayOneShot
            // prints the clip's name, as in sound: click.
            typeof(AudioPlay).GetField(clip + "Clip", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(audioPlay, new AudioClip { name = clip });
        }
        new GameObject("StartScene").AddComponent<StartScene>();
    }

    static void BuildGameScene()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        // At 100 pixels a unit this sprite is one world unit, which with orthographicSize 5 on a
        // 1920-pixel-high screen spans 192 screen pixels.
        Sprite blank = new Sprite { rect = new Rect(0, 0, 100, 100) };
        GameScene game = new GameObject("GameScene").AddComponent<GameScene>();
        // Prefabs are made as assets, kept out of the scene; the game's copies get the (Clone)
        // suffix that Show filters on.
        game.bgPrefab = new GameObject("bgPrefab", true);
        game.bgPrefab.AddComponent<SpriteRenderer>().sprite = blank;
        game.bgNumPrefab = new GameObject("bgNumPrefab", true);
        game.bgNumPrefab.AddComponent<SpriteRenderer>().sprite = blank;
        // Only the numbered tile gets a collider, so raycasts never hit the background cells.
        game.bgNumPrefab.AddComponent<BoxCollider2D>();
        new GameObject("Number", true).AddComponent<TextMeshPro>().transform.parent = game.bgNumPrefab.transform;
        game.textGame = Label(null);
        game.textStep = Label(null);
        // Canvases start inactive, which keeps the texts under them off the screen until the game
        // activates a canvas.
        game.canvasSuccess = Canvas("canvasSuccess");
        game.textResultGame = Label(game.canvasSuccess);
        game.textResultBest = Label(game.canvasSuccess);
        game.textResultStep = Label(game.canvasSuccess);
        game.canvasGuide = Canvas("canvasGuide");
        Label(game.canvasGuide, "Guide: drag a tile beside the blank onto it, until the tiles read 1, 2, 3 ... in order.");
    }

    static GameObject Canvas(string name)
    {
        GameObject canvas = new GameObject(name);
        canvas.SetActive(false);
        return canvas;
    }

    static Text Label(GameObject canvas, string text = "")
    {
        Text label = new GameObject("Text").AddComponent<Text>();
        label.transform.parent = canvas?.transform;
        label.text = text;
        return label;
    }

    // A command, then 1.5 simulated seconds of frames.
    public static void Command(string line)
    {
        string[] w = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 2 && w[0] == "click")
        {
            Click(w[1]);
        }
        else if (w.Length == 5 && w[0] == "drag" && w.Skip(1).All(n => float.TryParse(n, out _)))
        {
            // Press, one frame, then release, one frame; if any of the four numbers fails to
            // parse, the help line is printed instead.
            Touch(float.Parse(w[1]), float.Parse(w[2]), true);
            Touch(float.Parse(w[3]), float.Parse(w[4]), false);
        }
        else
        {
            System.Console.WriteLine("commands: click NAME, drag X1 Y1 X2 Y2, quit");
        }
        // Frames run even after an unknown command, so moves and waits that end within the span
        // have finished before the screen is read.
        for (int i = 0; i < 90; i++)
        {
            Engine.RunFrame();
        }
    }

    // Presses the button wired to the handler of that name, as a Button's onClick does.
    static void Click(string handler)
    {
        // Only names starting with Btn match, and the first script on a live, active object with a
        // public method of that name is called, with no arguments.
        MonoBehaviour script = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => handler.StartsWith("Btn") && b.GetType().GetMethod(handler) != null);
        if (script)
        {
            script.GetType().GetMethod(handler).Invoke(script, null);
        }
        else
        {
            System.Console.WriteLine("no button " + handler + " here");
        }
    }

    static void Touch(float x, float y, bool down)
    {
        // RunFrame clears both flags at its end, so only this frame's Update and coroutine steps
        // see them.
        Input.mousePosition = new Vector3(x, y, 0);
        Input.buttonDown = down;
        Input.buttonUp = !down;
        Engine.RunFrame();
    }

    // The scene's name, its visible texts, then the board, top row first: each cell N@X,Y (. for the blank) at its centre in screen pixels.
    public static string Show()
    {
        StringBuilder screen = new StringBuilder("== " + SceneManager.activeScene + "\n");
        foreach (Text t in Object.FindObjectsOfType<Text>().Where(t => t.text != ""))
        {
            screen.AppendLine(t.text);
        }
        // The row length is the square root of the cell count, so 9 cells give a newline after
        // every third; with no cells no board is printed.
        SpriteRenderer[] cells = Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.name == "bgPrefab(Clone)").ToArray();
        int size = (int)System.Math.Sqrt(cells.Length);
        Camera camera = Camera.main;
        for (int i = 0; i < cells.Length; i++)
        {
            // A hit means a numbered tile lies over the cell centre and its child label is
            // printed; no hit prints the dot for the blank.
            RaycastHit2D hit = Physics2D.Raycast(cells[i].transform.position, Vector2.zero);
            // If the camera sits at the origin, world (1, -1) maps to x = 1 / (10 / 1920) + 540 =
            // 732 and y = -192 + 960 = 768, printed as @732,768.
            Vector3 p = camera.WorldToScreenPoint(cells[i].transform.position);
            screen.Append((hit ? hit.transform.gameObject.GetComponentInChildren<TextMeshPro>().text : ".") + $"@{p.x:0},{p.y:0}" + (i % size == size - 1 ? "\n" : " "));
        }
        return screen.ToString();
    }
}
