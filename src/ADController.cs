using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The game's ad layer: banners, interstitials and rewarded videos. Set up once in the first scene
/// and kept across scenes; scripts reach it through instance.
/// </summary>
public class ADController : MonoBehaviour
{
    public static ADController instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void RequestBanner()
    {
        Advertisement.ShowBanner("banner");
    }

    public void DestroyBanner()
    {
        Advertisement.HideBanner();
    }

    public void ShowAdAdmob()
    {
        Advertisement.Show("video", null);
    }

    /// <summary>
    /// Shows a video; once it was watched to the end, the reward is added to the saved PlayerCash.
    /// </summary>
    public void ShowUnity(string placement, int reward)
    {
        Advertisement.Show(placement, result =>
        {
            if (result == ShowResult.Finished)
            {
                PlayerPrefs.SetInt("PlayerCash", PlayerPrefs.GetInt("PlayerCash") + reward);
            }
        });
    }
}
