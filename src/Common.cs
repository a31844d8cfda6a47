/*
 * Holds shared PlayerPrefs keys and static helpers for saving, sounds, the store page and ads, so
 * scenes need not call those systems directly.
 */
using UnityEngine;

public class Common : MonoBehaviour
{
    public static int NUM_ZORDER = 10;

    public static string KEY_CURR_GAME = "KEY_CURR_GAME";

    public static string KEY_BEST_33 = "KEY_BEST_33";
    public static string KEY_CURR_33 = "KEY_CURR_33";

    public static string KEY_BEST_44 = "KEY_BEST_44";
    public static string KEY_CURR_44 = "KEY_CURR_44";

    public static string Key_FIRSTTIME = "FIRST_TIME";


    public static void SetInt(string keyStr, int val)
    {
        PlayerPrefs.SetInt(keyStr, val);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A key that was never saved reads as 0, so 0 also means "not set" for the first-time flag and
    /// the best scores.
    /// </summary>
    public static int GetInt(string keyStr)
    {
        int val = 0;
        if (PlayerPrefs.HasKey(keyStr))
        {
            val = PlayerPrefs.GetInt(keyStr);
        }
        return val;
    }

    public static void ClickSound()
    {
        AudioPlay.Inst.PlayClick();
    }

    public static void MoveSound()
    {
        AudioPlay.Inst.PlayRight();
    }


    public static string androidUrl = "https://play.google.com/store/apps/details?id=com.elberio.numberslidingpuzzle";
    public static void Rate()
    {
        Application.OpenURL(androidUrl);
    }

    public static void InterRequest()
    {
        Ads.Inst.RequestInterstitial();
    }

    public static void ShowAds()
    {
        // Integer Random.Range excludes the upper bound, giving 0 to 9. Values 0 to 7 (80%) show
        // an interstitial. Values 8 or 9 try a Unity Ads video and fall back to the interstitial
        // when none is ready.
        int adChoice = Random.Range(0, 10);
        if (adChoice < 8)
        {
            Ads.Inst.ShowInterstitial();
        }
        else
        {
            if (Ads.Inst.UnityAdsAvailable())
            {
                Ads.Inst.ShowUnityAds();
            }
            else
            {
                Ads.Inst.ShowInterstitial();
            }
        }
    }


}
