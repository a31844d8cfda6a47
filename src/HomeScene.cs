/*
 * Home buttons save the board size under KEY_CURR_GAME, 0 for 3x3 and 1 for 4x4, then load the
 * game scene, whose Start reads that value to pick the board.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HomeScene : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    #region

    public void Btn33OnClick()
    {
        Common.ClickSound();
        Common.SetInt(Common.KEY_CURR_GAME, 0);
        SceneManager.LoadScene("GameScene");
    }

    public void Btn44OnClick()
    {
        Common.ClickSound();
        Common.SetInt(Common.KEY_CURR_GAME, 1);
        SceneManager.LoadScene("GameScene");
    }

    #endregion

}
