/*
 * Runs one sniper level. Start reads the stored "level" index to place the player at a spawn
 * point, switch on that level's object and choose its checkpoint count and its time limit in
 * seconds. A call repeated once per second counts the timer down. Each frame, Update redraws the
 * labels, hides the zoom-sensitive objects while the current gun zooms, and on timeout shows the
 * failed panel and pays 20 cash per counted chicken. The current gun arrives through the
 * GunHanddle.getGun event, and every scene change goes through the Loading coroutine, which waits
 * for Update to fill the loading bar.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GameManagerScriptForSniper : MonoBehaviour, IEventSystemHandler
{
    public	GameObject[] SpwanPlayer;
    public GameObject	Player;
    public GameObject	PauseDail;
    public GameObject	[] Levels;
    public int CheckPoint;
    /// <summary>
    /// Chickens counted in this run; Start resets it to 0, and the timeout payout multiplies it by
    /// 20.
    /// </summary>
    public int counter;
    public int timer =0;          //max time
    public int Check;
    public FPSController FPSmotor;	
    public GameObject deadchick;
    public Text totalchickens;
    public Text chickenskilled;
    public Text timertext;
    public GameObject failedpanel;
    public GameObject completepanel;
    public GameObject loading;
    public string RateUsURL;
    public string MoregameURL;
    public AS_ActionCamera ActionCamScript;
    public Gun CurrentGun;
    public GameObject LoadingObj;
    /// <summary>
    /// Fill added to the loading bar per second of scaled time; at 0.02 the bar needs 50 seconds to
    /// go from 0 to 1.
    /// </summary>
    public float LoadinGSpeed = 0.02f;
    public Image ZoomFillerImage;
    public Image LoadingImageFiller;
    /// <summary>
    /// Set only while the Loading coroutine waits, so Update fills the bar only during a scene
    /// change.
    /// </summary>
    bool isLoading = false;
    public AudioSource BgMusic;
    public Text GameCompleteCashText;
    public Text GameOverCashText;
    public AudioClip WinSound;
    public AudioClip LoseSound;
    public Material[] ChickenMaterials;
    public GameObject[] ZoomingObjects;
    public bool IsZoomObjEnable;
    public AudioSource ChickenHitSource;
    public AudioClip ChickenHitAudioClip;
    public GameObject MoreGamesPanel;

    // Newly Added VARIABLES
    public AudioClip ButtonSound;
    public AudioSource MainAudioSource;

    void OnEnable()
    {
        // The subscription lasts only while this component is enabled, because OnDisable removes
        // it again, so a disabled or destroyed manager no longer receives guns.
        GunHanddle.getGun += GetCurrentGunScript;
    }
    void OnDisable()
    {
        GunHanddle.getGun -= GetCurrentGunScript;
    }
    void Awake()
    {
        
    }
	public void ShowHideMoreGamesPanel(bool status)
	{
		PlayButtonSound ();
		MoreGamesPanel.SetActive (status);
	}
    void PlayButtonSound()
    {
        MainAudioSource.clip = ButtonSound;
        MainAudioSource.Play();
    }
	public void OpenAppLink(string AppLink)
	{
		Application.OpenURL (AppLink);
	}
    /// <summary>
    /// Stores the flag and gives every entry of ZoomingObjects the same active state; Update calls
    /// it each frame from the gun's Zooming flag.
    /// </summary>
    void EnableDisableObjectsOnZoom(bool Status)
    {
        IsZoomObjEnable = Status;
        for(int i=0;i<ZoomingObjects.Length;i++)
        {
            ZoomingObjects[i].SetActive(Status);
        }
    }
    public void ChickenHitSound()
    {
        ChickenHitSource.PlayOneShot(ChickenHitAudioClip);
    }
    // Use this for initialization
    void Start()
    {
        ADController.instance.RequestBanner();
        // Time.timeScale is global and survives scene loads, so it is reset here in case the
        // previous scene was left paused at 0.
        Time.timeScale = 1.0f;
        PlayStopBgMusic(true);
        counter = 0;               // no. of chicken chala
        FPSmotor = FindObjectOfType<FPSController>();
        Check = PlayerPrefs.GetInt("level");            //check contain wheather its sniper level or fruit
        // The same stored index picks the spawn point, the level object and the switch case below,
        // so SpwanPlayer and Levels need an entry for every level index in use.
        Player.transform.position = SpwanPlayer[PlayerPrefs.GetInt("level")].transform.position;
        Player.transform.rotation = SpwanPlayer[PlayerPrefs.GetInt("level")].transform.rotation;
        Levels[PlayerPrefs.GetInt("level")].SetActive(true);
        // The first call comes one second after Start and then one every second. Invoke calls stop
        // while Time.timeScale is 0, so pausing also stops the countdown.
        InvokeRepeating("CalculateTime", 1.0f, 1.0f);
        // Level index n sets CheckPoint to n + 1, so level 0 needs 1 and level 14 needs 15; a
        // value outside 0 to 14 leaves CheckPoint and timer at their inspector values.
        switch (PlayerPrefs.GetInt("level"))
        {
            // checkpoint contains total checkoint
            // timer for every level
            case (0):
                {
                    CheckPoint = 1;
                    timer = 100;
                }
                break;
            case (1):
                {
                    CheckPoint = 2;
                    timer = 120;
                }
                break;
            case (2):
                {
                    CheckPoint = 3;
                    timer = 120;
                }
                break;
            case (3):
                {
                    CheckPoint = 4;
                    timer = 120;
                }
                break;
            case (4):
                {
                    CheckPoint = 5;
                    timer = 120;
                }
                break;
            case (5):
                {
                    CheckPoint = 6;
                    timer = 120;
                }
                break;
            case (6):
                {
                    CheckPoint = 7;
                    timer = 120;
                }
                break;
            case (7):
                {
                    CheckPoint = 8;
                    timer = 150;
                }
                break;
            case (8):
                {
                    CheckPoint = 9;
                    timer = 150;
                }
                break;
            case (9):
                {
                    CheckPoint = 10;
                    timer = 150;
                }
                break;
            case (10):
                {
                    CheckPoint = 11;
                    timer = 160;
                }
                break;
            case (11):
                {
                    CheckPoint = 12;
                    timer = 180;
                }
                break;
            case (12):
                {
                    CheckPoint = 13;
                    timer = 180;
                }
                break;
            case (13):
                {
                    CheckPoint = 14;
                    timer = 200;
                }
                break;
            case (14):
                {
                    CheckPoint = 15;
                    timer = 200;
                }
                break;
        }
    }
    public void PlayDesiredbgMusic(bool IsComplete)
    {
        if(IsComplete)
        {
            // PlayOneShot plays the clip on BgMusic on top of whatever is playing and leaves the
            // source's assigned clip unchanged.
            BgMusic.PlayOneShot(WinSound);
        }
        else
        {
            BgMusic.PlayOneShot(LoseSound);
        }
    }
    public void PlayStopBgMusic(bool Status)
    {
        if(Status)
        {
            BgMusic.Play();
        }
        else
        {
            BgMusic.Stop();
        }
    }
    public void ZoomIn(BaseEventData bed)
    {
        // Each press moves a quarter step, and the Image keeps the fill within 0 to 1, so
        // IndexZoom ranges from 0 to 4; from 0.5, ZoomIn gives 0.75 and IndexZoom (int)(0.75 * 4)
        // = 3.
        ZoomFillerImage.fillAmount += 0.25f;  
        CurrentGun.IndexZoom = (int)(ZoomFillerImage.fillAmount * 4);
        print(CurrentGun.IndexZoom);
    }
    public void ZoomOut(BaseEventData bed)
    {
        // From a fill of 0.25 this gives 0, and IndexZoom becomes 0.
        ZoomFillerImage.fillAmount -= 0.25f;
        CurrentGun.IndexZoom = (int)(ZoomFillerImage.fillAmount * 4);
        print(CurrentGun.IndexZoom);

    }
    void GetCurrentGunScript(Gun CurrentgunScript)
    {
        // Called through GunHanddle.getGun; Pause, Update and the timeout branch all use whichever
        // gun it last supplied, so one must have arrived before they run.
        CurrentGun = CurrentgunScript;
    }
    public void Rate()
    {
        PlayButtonSound();
        Application.OpenURL(RateUsURL);
    }
    public void MoreGames()
    {
        PlayButtonSound();
        Application.OpenURL(MoregameURL);
    }
    public void OnRestart()
    {
        PlayButtonSound();
        // The banner is removed before the scene changes, and the reloaded level requests a new
        // one in Start.
        ADController.instance.DestroyBanner();
        StartCoroutine(Loading(SceneManager.GetActiveScene().name));
    }

    public void Home()
    {
        PlayButtonSound();
        // Back Button Click
        ADController.instance.DestroyBanner();
        StartCoroutine(Loading("MainManu"));
    }

    public void Pause()
    {
        // Stops the music, shows an ad, ends zooming and freezes scaled time; Resume restores the
        // music, the time scale and the dialog but leaves zooming off.
        PlayStopBgMusic(false);
        PlayButtonSound();
        ADController.instance.ShowAdAdmob();
        CurrentGun.Zooming = false;
        print(CurrentGun.gameObject.name);
        PauseDail.SetActive(true);
        Time.timeScale = 0;

    }

    public void Resume()
    {
        PlayButtonSound();
        PlayStopBgMusic(true);
        Time.timeScale = 1.0f;
        PauseDail.SetActive(false);

    }
    public void OnNext()
    {
        PlayButtonSound();
    
        ADController.instance.DestroyBanner();
        // Reloads the active scene just as OnRestart does; which level then appears depends on the
        // stored "level" value that Start reads.
        StartCoroutine(Loading(SceneManager.GetActiveScene().name));
    }

    public void CalculateTime()
    {
        // Once the complete panel is showing, the countdown stops, so a timer still above zero can
        // no longer reach the timeout branch in Update.
        if(!completepanel.activeInHierarchy)
        timer = timer - 1;

    }
    IEnumerator Loading(string scene)
    {
        LoadingObj.SetActive(true);
        isLoading = true;
        // Update raises the fill while isLoading is set. The wait ends only when the fill equals
        // exactly 1, which the Image's clamp produces on the step that would pass 1.
        yield return new WaitUntil(()=>LoadingImageFiller.fillAmount==1);
        isLoading = false;
        SceneManager.LoadScene(scene);
    }
    void Update()
    {
        if(isLoading)
        {
            // Forced back to 1 because Pause sets it to 0; with a zero time scale deltaTime is 0
            // and the bar would never fill.
            Time.timeScale = 1;
            LoadingImageFiller.fillAmount += LoadinGSpeed*Time.deltaTime;

        }
        
        FPSmotor.Holdbreath(0.0f);
        if(CurrentGun!=null)
        {
            // Checked every frame, so the zoom objects follow the gun's Zooming flag; with no
            // current gun they keep their last state.
            if(CurrentGun.Zooming)
            {
                EnableDisableObjectsOnZoom(false);
            }
            if(!CurrentGun.Zooming)
            {
                EnableDisableObjectsOnZoom(true);
            }
        }
        // no. of chicken kiile
        totalchickens.text = CheckPoint + string.Empty;
        // Together the two labels read as killed then total, for example "3 / " next to "5" on
        // level 4.
        chickenskilled.text = counter + " / ";
        timertext.text = timer +" Sec";
        if (timer <= 0)
        {
            // The failed-panel check makes the timeout branch run once; timer is set to 0 here, and
            // CalculateTime keeps counting it down below 0 after that.
            if (!failedpanel.activeInHierarchy)
            {
                ADController.instance.ShowUnity("video", 0);
                timer = 0;
                PlayStopBgMusic(false);
                CurrentGun.Zooming = false;
                PlayDesiredbgMusic(false);
                failedpanel.SetActive(true);
                // The payout is 20 per counted chicken: 7 chickens show 140 and add 140 to the
                // stored PlayerCash.
                GameOverCashText.text = (counter * 20).ToString();
                PlayerPrefs.SetInt("PlayerCash", PlayerPrefs.GetInt("PlayerCash") + (counter * 20));

            }

        }

    }
}
