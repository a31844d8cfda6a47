using UnityEngine;
using UnityEngine.SceneManagement;

public class StartScene : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    #region

    /// <summary>
    /// Moves from the start screen to the size selection scene.
    /// </summary>
    public void BtnStart()
    {
        Common.ClickSound();
        SceneManager.LoadScene("HomeScene");
    }

    #endregion
}
