/*
 * Runs the main menu. Start either shows the privacy-policy panel or, once acceptance is stored,
 * calls StartGame, which requests a banner, restores time scale and audio, and fades the
 * full-screen fader away. Each frame, Update advances the loading bar and the fader image
 * according to boolean flags that the coroutines set and then wait on until the fill reaches 1 or
 * 0. A player carousel, purchase panels and a settings panel read and write PlayerPrefs keys for
 * the selected player, per-player ownership, cash and volume. Panel swaps go through Startfading,
 * so they happen while the fader covers the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ManuManager : MonoBehaviour
{
	public AudioClip Click;
    public GameObject loading;

    public GameObject MainMenuPanel;
    public GameObject SettingsPanel;
    public Slider VolumeControl;

    [Header("Player Selection")]
    public GameObject PlayerSelectionPanel;

    public Button OkButton;
    public Button BuyButton;

    public GameObject[] Players;

    public Text CashText;
    public Text CostText;

    public int PlayerCash;
    public int[] PlayersCost;

    /// <summary>
    /// Index into Players, PlayersCost and the "Player" keys for the player on show. SetSavedPlayer
    /// overwrites any inspector value.
    /// </summary>
    public int CurrentActivePlayer;

    public GameObject PurchasePanel;
    public GameObject NotEnoughCashPanel;
    int GlobalLevelNumber;

    [Header("Other Variables")]
    public AudioClip ButtonSound;
    public AudioSource MainAudioSource;
    public AudioClip MenuBgSound;
    public bool IslevelReward;
    public Image FaderImage;
    int CurrentPlayer;
    bool IsfadIn;
    bool isfadeOut;

    public AudioSource BGAdudioSource;
    public Image LoadingImageFiller;
    bool isLoading;
	// Use this for initialization
	void Start () {

        // GetInt returns 0 for a missing key, so a first launch shows the panel, and StartGame
        // then waits for HidePrivacyPolicy.
        if(PlayerPrefs.GetInt("PrivacyPolicy")==0)
		{
			ShowPrivacyPolicy();
		}
        else
		{
			StartGame();
		}
	}

	void StartGame()
	{
		
        ADController.instance.RequestBanner();

        Time.timeScale = 1;
        AudioListener.pause = false;
        // The fader starts fully covering the screen and blocking clicks. FadeOut drains it at
        // faderSpeed and then lets clicks through.
        FaderImage.raycastTarget = true;
        FaderImage.fillAmount = 1;
        StartCoroutine(FadeOut());
        CurrentPlayer = PlayerPrefs.GetInt("SelectedPlayer");
        // Without this first-run default, GetFloat would return 0 for the missing "Volume" key and
        // the menu would start muted.
        if (PlayerPrefs.GetInt("IsFirstTime") == 0)
        {
            PlayerPrefs.SetFloat("Volume", 1f);

            PlayerPrefs.SetInt("IsFirstTime", 1);

        }
    
    // Player 0 is always marked owned, so the default selection (index 0 when "SelectedPlayer" is
    // unset) is never offered for sale.
    PlayerPrefs.SetInt("Player0", 1);

		VolumeControl.value = PlayerPrefs.GetFloat("Volume");
		AudioListener.volume = VolumeControl.value;

		
		}

    void PlayMusic()
    {
        BGAdudioSource.clip = MenuBgSound;
    }

    public void Play()
    {
        PlayButtonSound();
        ADController.instance.DestroyBanner();
        // Starts the coroutine by its method name, so renaming Loading breaks this call.
        StartCoroutine("Loading");
    }

    /// <summary>
    /// Shows the loading screen and sets isLoading so Update grows the bar. The fill is clamped at
    /// 1, so the wait ends, and only then is the level-selection scene loaded.
    /// </summary>
    IEnumerator Loading()
    {
        loading.SetActive(true);
        isLoading = true;
        yield return new WaitUntil(() => LoadingImageFiller.fillAmount == 1);
        isLoading = false;
        SceneManager.LoadScene("LevelSelection");
    }



    public string RateusURl;
    public void Rate()
    {
        PlayButtonSound();
        Application.OpenURL(RateusURl);
    }

    public string MoreGameURL;
		public void MoreGame()
		{
			PlayButtonSound();
			Application.OpenURL(MoreGameURL);
		}

    /// <summary>
    /// Applies the slider live but does not persist it; only SaveSettingsAndClose writes "Volume".
    /// </summary>
    public void OnVolumeChange()
    {
        AudioListener.volume = VolumeControl.value;
    }

    public void ShowSettingsPanel()
    {
        // Reloading the saved value only when the panel opens means unsaved slider changes are
        // replaced on the next open.
        if (!SettingsPanel.activeInHierarchy)
        {
            SettingsPanel.SetActive(true);
            VolumeControl.value = PlayerPrefs.GetFloat("Volume");
            AudioListener.volume = VolumeControl.value;
        }
    }
    public void HideSettingsPanel()
    {
        PlayButtonSound();
        if (SettingsPanel.activeInHierarchy)
        {
            SettingsPanel.SetActive(false);
        }
    }


		public void ShowHideMoreGamesPanel(bool status)
		{
			PlayButtonSound();
			MoreGamesPanel.SetActive(status);
		}
		public void OpenAppLink(string AppLink)
	    {
		   Application.OpenURL(AppLink);
	    }

    public void OpenSettingsPanel()
    {
        // Shows an AdMob ad before the click sound and the panel.
        ADController.instance.ShowAdAdmob();
        PlayButtonSound();
        ShowSettingsPanel();
    }

    public void SaveSettingsAndClose()
    {
        HideSettingsPanel();
        PlayerPrefs.SetFloat("Volume", VolumeControl.value);
        AudioListener.volume = VolumeControl.value;

    }



		public GameObject PrivacyPolicyPanel;
    public GameObject MoreGamesPanel;
		bool IsPP_ON;
		public Image PP_ToggleImage;
		public Sprite ToggleOn_sprite, ToggleOff_Sprite;
		public Button PP_CloseButton;
		public void ShowPrivacyPolicy()
		{
			PrivacyPolicyPanel.SetActive(true);
		}
		public void HidePrivacyPolicy()
		{
			PlayButtonSound();
            PrivacyPolicyPanel.SetActive(false);
            StartGame();
		}

		/// <summary>
		/// Flips the acceptance flag and stores it as 1 or 0. The close button is interactable only
		/// while accepted, so HidePrivacyPolicy, and with it StartGame, cannot be reached without
		/// acceptance. IsPP_ON starts false on each load, matching the stored 0 that made the panel
		/// appear.
		/// </summary>
		public void PrivacyPolicy_OnOFF()
		{
			PlayButtonSound();
			IsPP_ON= !IsPP_ON;
			if(IsPP_ON)
			{
				PlayerPrefs.SetInt("PrivacyPolicy",1);
				PP_ToggleImage.sprite=ToggleOn_sprite;
				PP_CloseButton.interactable=true;

			}
			else
			{
				PlayerPrefs.SetInt("PrivacyPolicy",0);
				PP_ToggleImage.sprite=ToggleOff_Sprite;
				PP_CloseButton.interactable=false;
			}
		}

    string LevelToLoad = string.Empty;
		
    public float LoadinGSpeed=0.02f;

    /// <summary>
    /// Fill changes scale with Time.deltaTime, so speeds are per second. Image clamps fillAmount to
    /// 0..1, which is what lets the coroutines' exact 0 and 1 waits finish.
    /// </summary>
    private void Update()
		{




        if (isLoading)
        {
            LoadingImageFiller.fillAmount += LoadinGSpeed * Time.deltaTime;

        }

        if (isfadeOut)
        {
           
            FaderImage.fillAmount -= faderSpeed * Time.deltaTime;
            
        }
		if(IsfadIn)
        {
            FaderImage.fillAmount+=faderSpeed*Time.deltaTime; 
        }

        }




        #region
       void ShowPlayerSelection()
    {
        if (!PlayerSelectionPanel.activeInHierarchy)
        {
            PlayerSelectionPanel.SetActive(true);
        }
    }
    void HidePlayerSelection()
    {
        if (PlayerSelectionPanel.activeInHierarchy)
        {
            PlayerSelectionPanel.SetActive(false);
        }
    }

    /// <summary>
    /// SetSavedPlayer, UpdateCash and UpdateCost run at once, while the fade is still covering the
    /// screen, so the selection panel is already filled in when it appears.
    /// </summary>
    public void ChangePlayerButton()
    {
        PlayButtonSound();
        Startfading(MainMenuPanel, PlayerSelectionPanel);
        SetSavedPlayer();
        UpdateCash();
        UpdateCost();
    }

    /// <summary>
    /// Hides every player model, then shows the saved index. A "Player&lt;index&gt;" value of 0
    /// means not owned: OK is disabled and Buy and the cost are shown. Any positive value means
    /// owned. The saved index must lie within Players.
    /// </summary>
    public void SetSavedPlayer()
    {
        for (int i = 0; i < Players.Length; i++)
        {
            Players[i].SetActive(false);
        }
        CurrentActivePlayer = PlayerPrefs.GetInt("SelectedPlayer");
        Players[CurrentActivePlayer].SetActive(true);

        if (PlayerPrefs.GetInt("Player" + CurrentActivePlayer) == 0)
        {
            OkButton.interactable = false;
            BuyButton.gameObject.SetActive(true);
            CostText.transform.parent.gameObject.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Player" + CurrentActivePlayer) > 0)
        {
            OkButton.interactable = true;
            BuyButton.gameObject.SetActive(false);
            CostText.transform.parent.gameObject.SetActive(false);
        }
    }

    public void RewardCashAfterAds()
    {
        // Asks ADController for a Unity rewarded video, passing 50.
        ADController.instance.ShowUnity("rewardedVideo",50);
    }

    public void BackFromPlayersButton()
    {
        PlayButtonSound();
        Startfading(PlayerSelectionPanel, MainMenuPanel);
    }
    public void ShowNextPlayer()
    {
        PlayButtonSound();
        // Wraps from the last player to the first; for example, with 3 players, index 2 goes to 0.
        // The -1 guard skips hiding when no valid index is held.
        if (CurrentActivePlayer < Players.Length - 1 && CurrentActivePlayer != -1)
        {
            Players[CurrentActivePlayer].SetActive(false);
            CurrentActivePlayer++;

        }
        else
        {
            if (CurrentActivePlayer != -1)
            {
                Players[CurrentActivePlayer].SetActive(false);
            }
            CurrentActivePlayer = 0;
        }

        Players[CurrentActivePlayer].SetActive(true);
        if (PlayerPrefs.GetInt("Player" + CurrentActivePlayer) == 0)
        {
            OkButton.interactable = false;
            BuyButton.gameObject.SetActive(true);
            CostText.transform.parent.gameObject.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Player" + CurrentActivePlayer) > 0)
        {
            OkButton.interactable = true;
            BuyButton.gameObject.SetActive(false);
            CostText.transform.parent.gameObject.SetActive(false);
            
        }
        
        UpdateCost();
       
    }
    public void ShowPreviousPlayer()
    {
        PlayButtonSound();
        // Wraps backwards; for example, with 3 players, index 0 goes to 2.
        if (CurrentActivePlayer > 0)
        {
            Players[CurrentActivePlayer].SetActive(false);
            CurrentActivePlayer--;

        }
        else 
        {
            Players[CurrentActivePlayer].SetActive(false);
            CurrentActivePlayer = Players.Length - 1;
        }
        
        Players[CurrentActivePlayer].SetActive(true);
        if (PlayerPrefs.GetInt("Player" + CurrentActivePlayer) == 0)
        {
            OkButton.interactable = false;
            BuyButton.gameObject.SetActive(true);
            CostText.transform.parent.gameObject.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Player" + CurrentActivePlayer) > 0)
        {
            OkButton.interactable = true;
            BuyButton.gameObject.SetActive(false);
            CostText.transform.parent.gameObject.SetActive(false);
        }

       
        UpdateCost();
    }

    public void UpdateCash()
    {
        // Reads "PlayerCash", which is 0 when missing, and caches it in PlayerCash for BuyPlayer
        // and Purchase_Yes.
        CashText.text = PlayerPrefs.GetInt("PlayerCash").ToString();
        PlayerCash = PlayerPrefs.GetInt("PlayerCash");
    }

    void UpdateCost()
    {
        // PlayersCost must have an entry for every index in Players.
        CostText.text = PlayersCost[CurrentActivePlayer].ToString();
    }

    /// <summary>
    /// Does not itself check ownership; it relies on OkButton being non-interactable for unowned
    /// players.
    /// </summary>
    public void SelectPlayer()
    {
        PlayButtonSound();
        PlayerPrefs.SetInt("SelectedPlayer", CurrentActivePlayer);
        CurrentPlayer = CurrentActivePlayer;
        Startfading(PlayerSelectionPanel, MainMenuPanel);
    }

    public void BuyPlayer()
    {
        PlayButtonSound();
        // Compares the cached cash from UpdateCash with the cost. For example, cash 300 and cost
        // 250 opens the purchase panel, while cost 400 opens the not-enough panel.
        if (PlayerCash >= PlayersCost[CurrentActivePlayer])
        {
            ShowPurchasePanel();
        }
        else
        {
            ShowNotEnoughPanel();
        }
    }

    public void ShowPurchasePanel()
    {
        if (!PurchasePanel.activeInHierarchy)
        {
            PurchasePanel.SetActive(true);
        }
    }
    public void HidePurchasePanel()
    {
        if (PurchasePanel.activeInHierarchy)
        {
            PurchasePanel.SetActive(false);
        }
    }

    public void ShowNotEnoughPanel()
    {
        if (!NotEnoughCashPanel.activeInHierarchy)
        {
            NotEnoughCashPanel.SetActive(true);
        }
    }
    public void HideNotEnoughPanel()
    {
        if (NotEnoughCashPanel.activeInHierarchy)
        {
            NotEnoughCashPanel.SetActive(false);
        }
    }

    /// <summary>
    /// Deducts the cost from the cached cash, marks the player owned, and saves the new cash.
    /// UpdateCash then re-reads it for the label; for example, 300 - 250 leaves 50.
    /// </summary>
    public void Purchase_Yes()
    {
        PlayButtonSound();
        HidePurchasePanel();
        PlayerCash -= PlayersCost[CurrentActivePlayer];
        PlayerPrefs.SetInt("Player" + CurrentActivePlayer, 1);
        PlayerPrefs.SetInt("PlayerCash", PlayerCash);
        BuyButton.gameObject.SetActive(false);
        CostText.transform.parent.gameObject.SetActive(false);

        OkButton.interactable = true;

        UpdateCash();
    }

    public void Purchase_No()
    {
        PlayButtonSound();
        HidePurchasePanel();
    }

    public void NotEnough_Ok()
    {
        PlayButtonSound();
        HideNotEnoughPanel();
    }

    public void NotEnough_ShowVideo()
    {
        PlayButtonSound();
        // Hides the panel first, so it is gone before the rewarded video starts.
        HideNotEnoughPanel();
        ADController.instance.ShowUnity("rewardedVideo",50);
    }

    #endregion
    void PlayButtonSound()
    {
        // Reassigning the clip and calling Play cuts off any sound MainAudioSource was already
        // playing.
        MainAudioSource.clip = ButtonSound;
        MainAudioSource.Play();
    }

   
    #region
    /// <summary>
    /// Resets the fill to 0 and blocks clicks for the whole transition, then hands over to
    /// FadingImage.
    /// </summary>
    void Startfading(GameObject DeactiveObj, GameObject ActiveObj)
    {
        FaderImage.fillAmount = 0;
        FaderImage.raycastTarget = true;
        StartCoroutine(FadingImage(DeactiveObj, ActiveObj));
    }

    /// <summary>
    /// Fades in to 1 (about 1/3 second at faderSpeed 3), swaps the panels while the screen is
    /// covered, holds for 0.5 seconds, then fades out to 0 and re-enables clicks, about 1.2 seconds
    /// in total.
    /// </summary>
    IEnumerator FadingImage(GameObject DeactiveObj, GameObject ActiveObj)
    {

        isfadeOut = false;
        IsfadIn = true;
        yield return new WaitUntil(() => FaderImage.fillAmount ==1);
        DeactiveObj.SetActive(false);
        ActiveObj.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        IsfadIn = false;
        isfadeOut = true;
        yield return new WaitUntil(() => FaderImage.fillAmount == 0);
        IsfadIn = false;
        isfadeOut = false;
        FaderImage.raycastTarget = false;

    }
    IEnumerator FadeIn()
    {
        isfadeOut = false;
        IsfadIn = true;
        // Waits for Update to raise the fill to 1, then clears both flags and lets clicks through.
        yield return new WaitUntil(() => FaderImage.fillAmount == 1);
   
        IsfadIn = false;
        isfadeOut = false;
        FaderImage.raycastTarget = false;
    }
    IEnumerator FadeOut()
    {
       
        IsfadIn = false;
        isfadeOut = true;
        // StartGame uses this to reveal the menu from the full fill it sets.
        yield return new WaitUntil(() => FaderImage.fillAmount == 0);
        IsfadIn = false;
        isfadeOut = false;
        FaderImage.raycastTarget = false;
    }
    /// <summary>
    /// In fill units per second, so a full 0-to-1 sweep takes about 0.33 seconds.
    /// </summary>
    float faderSpeed = 3;
    #endregion
}
