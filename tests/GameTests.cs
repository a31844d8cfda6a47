// One test a job, played through the host as a user plays it: buttons by their handlers' names,
// drags fed through Input, the screen read as the host shows it.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a fresh instance for each test, so the constructor restarts the host with a new
/// prefs file and console capture every time; parallel runs are off because the engine, console and
/// prefs are static and shared.
/// </summary>
public class GameTests : System.IDisposable
{
    readonly StringWriter output = new StringWriter();
    /// <summary>
    /// GetTempFileName creates an empty file, which PlayerPrefs reads as no keys, so each test
    /// starts with no saved values.
    /// </summary>
    readonly string prefs = Path.GetTempFileName();

    public GameTests()
    {
        System.Console.SetOut(output);
        PlayerPrefs.Open(prefs);
        Random.source = new System.Random();
        Program.Start();
    }

    public void Dispose()
    {
        File.Delete(prefs);
    }

    // The board's cells, top row first: the label and "X Y", the cell's centre on the screen.
    static (string label, string at)[] Board()
    {
        // A cell such as 5@540,960 becomes (5, 540 960), ready to be passed as one half of a drag
        // command.
        return Program.Show().Split('\n').Where(l => l.Contains('@')).SelectMany(l => l.Split(' ')).Select(c => c.Split('@')).Select(c => (c[0], c[1].Replace(',', ' '))).ToArray();
    }

    static void Drag(string from, string to)
    {
        Program.Command("drag " + from + " " + to);
    }

    static void Play(string size)
    {
        Program.Command("click BtnStart");
        // Title to home, then a size button such as Btn33OnClick.
        Program.Command("click Btn" + size + "OnClick");
    }

    // Keeps the shuffle's list in order, so that the board starts solved.
    class FirstChoice : System.Random
    {
        public override int Next(int minValue, int maxValue) => minValue;
    }

    [Fact]
    public void TitleLeadsToHome()
    {
        Program.Command("click BtnStart");
        Assert.StartsWith("== HomeScene", Program.Show());
        Assert.Contains("sound: click", output.ToString());
    }

    [Theory]
    [InlineData("33", "3 x 3", 9)]
    [InlineData("44", "4 x 4", 16)]
    public void SizeGivesItsTilesShuffledSolvable(string size, string title, int cells)
    {
        Play(size);
        for (int game = 0; game < 20; game++)
        {
            Assert.Contains(title + "\nStep 0\n", Program.Show());
            var board = Board();
            Assert.Equal(cells, board.Length);
            Assert.Equal(".", board.Last().label);
            int[] tiles = board.Take(cells - 1).Select(c => int.Parse(c.label)).ToArray();
            Assert.Equal(Enumerable.Range(1, cells - 1), tiles.OrderBy(t => t));
            // Counts pairs in which a larger tile comes before a smaller one; with the blank
            // bottom right an even count means the board can be solved, so tiles 2, 1, 3 ... with
            // one such pair would fail.
            Assert.Equal(0, tiles.SelectMany((t, i) => tiles.Skip(i + 1).Where(u => u < t)).Count() % 2);
            Program.Command("click BtnResetOnClick");
        }
    }

    [Fact]
    public void GuideShowsOnTheFirstGameOnly()
    {
        Play("33");
        Assert.Contains("Guide:", Program.Show());
        Program.Command("click BtnOKOnClick");
        Assert.DoesNotContain("Guide:", Program.Show());
        // Reopening the same file drops values kept only in memory, so the guide stays hidden
        // after the restart only if the game saved its flag.
        PlayerPrefs.Open(prefs);
        Program.Start();
        Play("44");
        Assert.DoesNotContain("Guide:", Program.Show());
    }

    [Fact]
    public void DragMovesOnlyATileBesideTheBlank()
    {
        Play("33");
        var start = Board();
        // On a 3 x 3 board index 7 is bottom middle and 8 the blank, so this legal drag swaps
        // them.
        Drag(start[7].at, start[8].at);
        Assert.Equal(new[] { ".", start[7].label }, Board().Skip(7).Select(c => c.label));
        string screen = Program.Show();
        Assert.Contains("Step 1\n", screen);
        // Each of these must change nothing: a tile not beside the blank, a drop onto a tile, a
        // press at screen point 5 5, and an unparsable number, which prints the help.
        Drag(start[1].at, start[7].at);
        Drag(start[8].at, start[0].at);
        Drag("5 5", start[7].at);
        Drag("5 x", start[7].at);
        Assert.Equal(screen, Program.Show());
        Assert.Contains("commands: click NAME", output.ToString());
        Drag(start[8].at, start[7].at);
        Assert.Equal(start.Select(c => c.label), Board().Select(c => c.label));
        Assert.Contains("Step 2\n", Program.Show());
    }

    [Fact]
    public void SolvedBoardShowsResultAndKeepsTheBest()
    {
        Random.source = new FirstChoice();
        Play("33");
        var board = Board();
        // Moving one tile out and back solves the board in 2 steps.
        Drag(board[7].at, board[8].at);
        Drag(board[8].at, board[7].at);
        Assert.Contains("3 x 3\nBEST 2\nCURRENT STEP 2\n", Program.Show());
        Assert.Equal(2, PlayerPrefs.GetInt(Common.KEY_BEST_33));
        Assert.EndsWith("ad: banner hidden", output.ToString().TrimEnd());
        // The cells keep their screen positions, so the old coordinates still apply; these four
        // moves take the blank up to the centre and back, solving in 4 steps, which leaves the
        // best at 2.
        Program.Command("click BtnReplayOnClick");
        Drag(board[7].at, board[8].at);
        Drag(board[4].at, board[7].at);
        Drag(board[7].at, board[4].at);
        Drag(board[8].at, board[7].at);
        Assert.Contains("BEST 2\nCURRENT STEP 4\n", Program.Show());
        Assert.Equal(2, PlayerPrefs.GetInt(Common.KEY_BEST_33));
        Assert.Equal(4, PlayerPrefs.GetInt(Common.KEY_CURR_33));
    }

    [Fact]
    public void ButtonsResetReplayRateHome()
    {
        Play("33");
        foreach (string button in new[] { "BtnResetOnClick", "BtnReplayOnClick" })
        {
            var board = Board();
            Drag(board[7].at, board[8].at);
            Assert.Contains("Step 1\n", Program.Show());
            Program.Command("click " + button);
            Assert.Contains("Step 0\n", Program.Show());
        }
        Program.Command("click BtnRateOnClick");
        Assert.Contains("open url: " + Common.androidUrl, output.ToString());
        Program.Command("click BtnHomeOnClick");
        Assert.StartsWith("== HomeScene", Program.Show());
    }
}
