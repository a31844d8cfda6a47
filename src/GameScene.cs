/*
 * Runs the sliding-number puzzle. Start reads the saved mode to pick a 3x3 or 4x4 board, lays out
 * cells that fit the screen, shuffles a solvable set of values, and spawns one tile per value with
 * the bottom-right cell left blank. Each tile's name holds "value_row_col", and Update, DoSwap and
 * CheckFinish all parse it. A press on a tile followed by a release on the adjacent blank tweens
 * the tile into the blank and counts a step. Once the board is solved, Success saves the best
 * score and shows the result panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using TMPro;

public class GameScene : MonoBehaviour
{
    public GameObject bgPrefab;
    public GameObject bgNumPrefab;
    public Text textStep;
    public Text textGame;

    public GameObject canvasSuccess;
    public GameObject canvasGuide;

    public Text textResultGame;
    public Text textResultBest;
    public Text textResultStep;

    private bool gameEnded = false;

    /// <summary>
    /// Stays false while a move is checked and animated, so Update ignores input until the tween
    /// and a short wait finish.
    /// </summary>
    private bool touchAllowed = true;

    /// <summary>
    /// Cell side in screen pixels, set by GetPos. It scales the sprites and also sizes the blank
    /// cell's hit square.
    /// </summary>
    private float designWidth = 1f;

    private int ROW = 3;
    private int COL = 3;

    private Vector2[,] gPosArr;

    /// <summary>
    /// Null marks the single blank cell.
    /// </summary>
    private GameObject[,] instArr;
    /// <summary>
    /// Holds ROW*COL-1 values in row-major order, because the blank has no value.
    /// </summary>
    private int[] valArr;

    public static GameScene Inst;

    private Vector2 posScrUp;
    private Vector2 posScrDown;

    private bool isValid;

    private int oldI;
    private int oldJ;

    private int step;

    void Awake()
    {
        Application.targetFrameRate = 60;
        // With half the screen height as orthographic size, one world unit spans 100 screen
        // pixels.
        Camera.main.orthographicSize = Screen.height / 100f / 2f;


        if (Inst == null)
        {
            Inst = this;
        }
        else if (Inst != this)
        {
            Destroy(this.gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {

        // The flag reads 0 until it is saved, so the guide appears only on first launch.
        if (Common.GetInt(Common.Key_FIRSTTIME) == 0)
        {
            Common.SetInt(Common.Key_FIRSTTIME, 1);
            canvasGuide.SetActive(true);
        }

        // The 3x3 home button stores 0; any other value selects 4x4.
        if (Common.GetInt(Common.KEY_CURR_GAME) == 0)
        {
            ROW = 3;
            COL = 3;
            UpdateText(textGame, "3 x 3");
        }
        else
        {
            ROW = 4;
            COL = 4;
            UpdateText(textGame, "4 x 4");
        }

        UpdateText(textStep, "Step 0");

        gPosArr = GetPos(ROW, COL, ref designWidth);

        valArr = RndVal(ROW, COL);

        instArr = new GameObject[ROW, COL];

        int c = 0;

        float mulValue = 0.94f;

        for (int i = 0; i < ROW; i++)
        {
            for (int j = 0; j < COL; j++)
            {
                InstGO(bgPrefab, gPosArr[i, j], designWidth * mulValue, Common.NUM_ZORDER - 1);
            }
        }

        for (int i = 0; i < ROW; i++)
        {
            for (int j = 0; j < COL; j++)
            {
                c++;

                // c runs from 1 to ROW*COL, so the first ROW*COL-1 cells take valArr[c-1] and the
                // last cell stays null as the blank. On 3x3, c reaches 9 at [2,2].
                if (c < ROW * COL)
                {
                    instArr[i, j] = InstGO(bgNumPrefab, gPosArr[i, j], designWidth * mulValue, valArr[c - 1].ToString(), Common.NUM_ZORDER);
                    instArr[i, j].name = GetName(valArr[c - 1], i, j);
                }
                else
                {
                    instArr[i, j] = null;
                }
            }
        }

        // Loads an interstitial now so one can be ready when the puzzle ends.
        Common.InterRequest();

        Ads.Inst.ShowBanner();

    }

    /// <summary>
    /// 이름을 생성해서 반환한다
    /// </summary>
    private string GetName(int val, int i, int j)
    {
        return val + "_" + i.ToString() + "_" + j.ToString();
    }

    /// <summary>
    /// Draws 1..row*col-1 in random order by taking random indices from a shrinking list, then
    /// counts inversions, meaning pairs where a larger value comes first. An odd count is made even
    /// by swapping the first two values, which changes the count by exactly one. With the blank
    /// bottom-right, an even count is the known solvability condition for both board sizes. For
    /// example, [2,1,3,...] has one inversion and becomes [1,2,3,...].
    /// </summary>
    int[] RndVal(int row, int col)
    {
        int[] sv = new int[row * col - 1];

        List<int> originList = new List<int>();

        for (int i = 0; i < row * col - 1; i++)
        {
            originList.Add(i + 1);
        }

        for (int i = 0; i < row * col - 1; i++)
        {
            int rnd = RndInt(0, originList.Count);
            sv[i] = originList[rnd];
            originList.RemoveAt(rnd);

        }

        int inversions = 0;
        for (int i = 0; i < sv.Length; i++)
        {
            for (int k = i + 1; k < sv.Length; k++)
            {
                if (sv[i] > sv[k])
                {
                    inversions++;
                }
            }
        }

        if (inversions % 2 == 1 && sv.Length > 1)
        {
            int tmp = sv[0];
            sv[0] = sv[1];
            sv[1] = tmp;
        }

        return sv;
    }


    // Update is called once per frame
    void Update()
    {
        if (touchAllowed)
        {
            if (Input.GetMouseButtonDown(0))
            {
                posScrDown = Input.mousePosition;

                // A zero-length ray from the press point picks the 2D collider under the pointer.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (hit)
                {
                    string[] split = hit.transform.name.Split(new char[] { '_' });
                    oldI = int.Parse(split[1]);
                    oldJ = int.Parse(split[2]);

                    // Links the release to a press that hit a tile. It is cleared once used, so
                    // each press runs DoSwap at most once.
                    isValid = true;
                }

            }
            else if (Input.GetMouseButtonUp(0))
            {
                posScrUp = Input.mousePosition;

                if (isValid)
                {
                    Debug.Log("DoSwap ...");

                    isValid = false;
                    DoSwap();

                    
                }
            }
        }
    }

    /// <summary>
    /// Finds the blank, then accepts a move only if three things hold: the release lands inside the
    /// blank's on-screen square, the pressed tile shares its row or column, and the drag points
    /// toward the blank. Every rejected case sets touchAllowed back to true.
    /// </summary>
    private void DoSwap()
    {
        touchAllowed = false;

        int blankPosX = -1;
        int blankPosY = -1;

        for (int i = 0; i < ROW; i++)
        {
            for (int j = 0; j < COL; j++)
            {
                if (instArr[i, j] == null)
                {
                    blankPosX = i;
                    blankPosY = j;
                    break;
                }
            }
        }

        if (blankPosX > -1)
        {
            Vector2 pos = Camera.main.WorldToScreenPoint(gPosArr[blankPosX, blankPosY]);
            Rect blankRect = new Rect(pos.x - designWidth / 2f, pos.y - designWidth / 2f, designWidth, designWidth);

            if (blankRect.Contains(posScrUp))
            {
                int nextI = -1;
                int nextJ = -1;

                if (oldI == blankPosX || oldJ == blankPosY)
                {

                    if (oldI == blankPosX)
                    {
                        nextI = oldI;
                        if (posScrUp.x > posScrDown.x)
                        {
                            nextJ = oldJ + 1;
                        }
                        else
                        {
                            nextJ = oldJ - 1;
                        }
                    }
                    else if (oldJ == blankPosY)
                    {

                        nextJ = oldJ;
                        // Screen y grows upward while row indices grow downward, so dragging down
                        // targets row oldI+1. A press on [0,1] released lower, on a blank at
                        // [1,1], gives nextI 1 and is accepted.
                        if (posScrUp.y < posScrDown.y)
                        {
                            nextI = oldI + 1;
                        }
                        else
                        {
                            nextI = oldI - 1;
                        }
                    }

                    // Only a tile next to the blank and dragged toward it passes. A tile two cells
                    // away targets a cell that is not the blank.
                    if (nextI == blankPosX && nextJ == blankPosY)
                    {
                        Common.MoveSound();

                        GameObject instObj = instArr[oldI, oldJ];
                        // The grid, the name and the step count change only when the 0.07 s tween
                        // completes. The new name keeps row and column in step with the tile's
                        // cell.
                        instObj.transform.DOMove(gPosArr[nextI, nextJ], 0.07f).OnComplete(() => {
                            string[] split = instObj.name.Split(new char[] { '_' });
                            instObj.name = split[0] + "_" + nextI.ToString() + "_" + nextJ.ToString();

                            instArr[nextI, nextJ] = instObj;
                            instArr[oldI, oldJ] = null;

                            step++;
                            UpdateText(textStep, "Step " + step);

                            if (CheckFinish())
                            {
                                Debug.Log("Done");
                                StartCoroutine(Success());
                            }
                            else
                            {
                                // Input reopens 0.07 s after the tween; after a win it stays
                                // closed.
                                StartCoroutine(NextMoveReady(0.07f));
                            }
                        });
                    }
                    else
                    {
                        touchAllowed = true;
                    }
                }
                else
                {
                    touchAllowed = true;
                }
            }
            else
            {
                touchAllowed = true;
            }
        }
        else
        {
            touchAllowed = true;
        }

    }

    private IEnumerator NextMoveReady(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        touchAllowed = true;
    }

    /// <summary>
    /// Reads cell values from the names in row-major order, using -1 for the blank, and requires
    /// each of the first ROW*COL-1 entries to be one more than the one before. A solved 3x3 reads
    /// 1..8 and then -1. A blank anywhere earlier fails, since -1 minus a value, or a value minus
    /// -1, is never 1.
    /// </summary>
    private bool CheckFinish()
    {
        Debug.Log("checking");
        int[] tempVal = new int[ROW * COL];

        int idx = -1;

        for (int i = 0; i < ROW; i++)
        {
            for (int j = 0; j < COL; j++)
            {
                idx++;
                if (instArr[i, j] != null)
                {
                    string[] split = instArr[i, j].name.Split(new char[] { '_' });
                    tempVal[idx] = int.Parse(split[0]);
                }
                else
                {
                    tempVal[idx] = -1;
                }
            }
        }

        bool success = true;

        for (int i = 1; i < ROW * COL - 1; i++)
        {
            if (tempVal[i] - tempVal[i - 1] != 1)
            {
                success = false;
                break;
            }
        }

        return success;
    }

    /// <summary>
    /// The cell is 94% of the screen width split across the columns, capped so the row stays within
    /// 72% of the screen height, and the grid is centered. For example, at 1080x1920 with 3 columns
    /// the cell is 338.4 px. Column centers fall at 201.6, 540 and 878.4, and row centers at
    /// 1298.4, 960 and 621.6.
    /// </summary>
    Vector2[,] GetPos(int row, int col, ref float dw)
    {
        Vector2[,] posArr = new Vector2[row, col];

        float gapLeftRight = 0.06f;
        float desginWidth = Screen.width * (1 - gapLeftRight) / col;

        float hWeight = 0.72f;

        if (desginWidth * col > hWeight * Screen.height)
        {
            desginWidth = hWeight * Screen.height / col;
        }

        dw = desginWidth;


        float x = (Screen.width - desginWidth * col) / 2;
        // y starts half a cell above the top row's center, because each row subtracts one cell
        // before use.
        float y = Screen.height / 2f + row / 2f * desginWidth + desginWidth * 0.5f;
        for (int i = 0; i < row; i++)
        {
            float tempx = x - desginWidth / 2;
            y -= desginWidth;

            for (int j = 0; j < col; j++)
            {
                tempx = tempx + desginWidth;
                posArr[i, j] = Camera.main.ScreenToWorldPoint(new Vector2(tempx, y));
            }
        }
        return posArr;

    }

    GameObject InstGO(GameObject _go, Vector2 pos, float dw, int zOrder)
    {
        GameObject tempGo = Instantiate(_go, pos, Quaternion.identity);

        // The scale maps the sprite's pixel width onto the requested width in screen pixels.
        float tempScale = dw / tempGo.GetComponent<SpriteRenderer>().sprite.rect.width;
        tempGo.transform.localScale = new Vector2(tempScale, tempScale);

        tempGo.GetComponent<SpriteRenderer>().sortingOrder = zOrder;

        return tempGo;
    }
    GameObject InstGO(GameObject _go, Vector2 pos, float dw, string name, int zOrder)
    {
        GameObject tempGo = InstGO(_go, pos, dw, zOrder);

        tempGo.GetComponentInChildren<TextMeshPro>().text = name;
        tempGo.GetComponentInChildren<TextMeshPro>().sortingOrder = zOrder+1;

        return tempGo;
    }
    int RndInt(int start, int end)
    {
        return Random.Range(start, end);
    }


    private void UpdateText(Text txt, string s)
    {
        txt.text = s;
    }
    /// <summary>
    /// A stored best of 0 means no best yet, so the first finish always sets it; after that, only a
    /// lower step count replaces it.
    /// </summary>
    private IEnumerator Success(float waitTime = 1)
    {
        yield return new WaitForSeconds(waitTime);

        int gameType = Common.GetInt(Common.KEY_CURR_GAME);


        if (gameType == 0)
        {
            int tbest = Common.GetInt(Common.KEY_BEST_33);
            if (tbest == 0 || tbest > step)
            {
                tbest = step;
                Common.SetInt(Common.KEY_BEST_33, tbest);
            }

            UpdateText(textResultGame, "3 x 3");
            UpdateText(textResultBest, "BEST " + tbest);
            UpdateText(textResultStep, "CURRENT STEP " + step);

            Common.SetInt(Common.KEY_CURR_33, step);
        }
        else
        {
            int tbest = Common.GetInt(Common.KEY_BEST_44);

            if (tbest == 0 || tbest > step)
            {
                tbest = step;
                Common.SetInt(Common.KEY_BEST_44, tbest);
            }


            UpdateText(textResultGame, "4 x 4");
            UpdateText(textResultBest, "BEST " + tbest);
            UpdateText(textResultStep, "CURRENT STEP " + step);

            Common.SetInt(Common.KEY_CURR_44, step);
        }


        canvasSuccess.SetActive(true);

        Common.ShowAds();

        Ads.Inst.HideBanner();

    }

    #region

    public void BtnResetOnClick()
    {
        Common.ClickSound();
        // 0, 1 or 2 come back, so an ad is tried on about one reset in three.
        if (RndInt(0, 3) == 0)
        {
            Common.ShowAds();
        }
        SceneManager.LoadScene("GameScene");
    }

    public void BtnRateOnClick()
    {
        Common.ClickSound();
        Common.Rate();
    }

    public void BtnHomeOnClick()
    {
        Common.ClickSound();
        SceneManager.LoadScene("HomeScene");
    }

    public void BtnReplayOnClick()
    {
        Common.ClickSound();
        SceneManager.LoadScene("GameScene");
    }

    public void BtnOKOnClick()
    {
        Common.ClickSound();
        canvasGuide.SetActive(false);
    }

    #endregion
}
