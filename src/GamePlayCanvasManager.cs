/*
 * Drives the HUD of the vehicle levels. Start sets the master volume from the stored sound
 * setting, activates the selected vehicle, picks the level's time limit and hides the three
 * dialogs, and a call repeated once per second counts the time down. Update watches the vehicle's
 * PlayerTasks for its levelcomplete flag to bank earnings, and ends the game once the time reaches
 * zero. Pause, game over and level complete each open their dialog and freeze time and audio after
 * a short delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GamePlayCanvasManager : MonoBehaviour
{
	public GameObject pauseDial;
	public GameObject gameOverDial;
	public GameObject levelCompleteDial;
	public GameObject nxtBtn;
	[HideInInspector]
	public bool isToComplete;
	[HideInInspector]
	public bool isGameOver;
	[HideInInspector]
	public bool isLevelComplete;
	public Text timerText;
	public Text earningtext;
	public Text totalearningtext;
	public Text TimeUp;
	public int levelTime=100;
	public GameObject CurrentVehicle;
	public GameObject[] Ambulances;
	public GameObject RCC_Cam;
	public PlayerTasks playerscript;
	public int currentearning;
	public int totalearning;
	public int gameOverReason;
	/// <summary>
	/// Static, so these button states are shared by every instance and keep their values across
	/// scene loads.
	/// </summary>
	public static bool right =false;
	public static bool left =false;
	public static bool up =false;
	public static bool down =false;
	public int CheckPoint;
	Coroutine pausing;

	void Awake(){

	}

	// Use this for initialization
	void Start ()
	{
		// A stored 0 plays sound at full volume and a stored 1 mutes it; any other value leaves
		// the volume as it was.
		if (PlayerPrefs.GetInt("soundOn")==0) {
			AudioListener.volume=1;
		}
		if (PlayerPrefs.GetInt("soundOn")==1) {
			AudioListener.volume=0;
		}

		// "SelectedPlayer" is the menu's 0-based choice, so a stored 2 picks Ambulances[2].
		Ambulances [PlayerPrefs.GetInt ("SelectedPlayer")].SetActive (true);
		CurrentVehicle = Ambulances [PlayerPrefs.GetInt ("SelectedPlayer")];
		totalearningtext.text = "$ "+PlayerPrefs.GetInt ("TotalEarning");
		InvokeRepeating ("timerMinus", 1, 1);

		playerscript = CurrentVehicle.GetComponent ("PlayerTasks") as PlayerTasks;
		// Levels 1 to 15 get 200 to 280 seconds, and any other value, level 0 included, keeps the
		// inspector levelTime (100 by default). CheckPoint is 0 in every case, so PlayerTasks
		// completes the level at its first target.
		switch (PlayerPrefs.GetInt ("level")) {
		case 1:
			levelTime =250;
			CheckPoint = 0;
			break;
		case 2:
			levelTime =250;
			CheckPoint = 0;
			break;
		case 3:
			levelTime =250;
			CheckPoint = 0;
			break;
		case 4:
			levelTime =200;
			CheckPoint = 0;
			break;
		case 5:
			levelTime =200;
			CheckPoint = 0;
			break;
		case 6:
			levelTime =200;
			CheckPoint = 0;
			break;
		case 7:
			levelTime =280;
			CheckPoint = 0;
			break;
		case 8:
			levelTime =280;
			CheckPoint = 0;
			break;
		case 9:
			levelTime =280;
			CheckPoint = 0;
			break;
		case 10:
			levelTime =280;
			CheckPoint = 0;
			break;
		case 11:
			levelTime =280;
			CheckPoint = 0;
			break;
		case 12:
			levelTime =280;
			CheckPoint = 0;
			break;
		case 13:
			levelTime =280;
			CheckPoint = 0;
			break;
		case 14:
			levelTime =280;
			CheckPoint = 0;
			break;
		case 15:
			levelTime =280;
			CheckPoint = 0;
			break;
		}

		// Time and audio are resumed here because a dialog in the previous scene may have left
		// both frozen.
		Time.timeScale = 1.0f;
		AudioListener.pause = false;
		pauseDial.SetActive (false);
		levelCompleteDial.SetActive (false);
		gameOverDial.SetActive (false);
	}
	IEnumerator LateStart(){
		yield return new WaitForSeconds (3);

	}
	// Update is called once per frame
	void Update ()
	{
		// The flag is cleared at the end of this block, so Earning is added to TotalEarning once
		// per completion rather than every frame.
		if (CurrentVehicle.GetComponent<PlayerTasks> ().levelcomplete == true) {

			
			totalearning = PlayerPrefs.GetInt ("TotalEarning") + PlayerPrefs.GetInt ("Earning");
			PlayerPrefs.SetInt ("TotalEarning", totalearning);
			totalearningtext.text = "$ "+totalearning;
			earningtext.text = "You Have Earned:500";
			CurrentVehicle.GetComponent<PlayerTasks> ().levelcomplete = false;
		}
		if (levelTime <= 0) {
			// isGameOver, set by OnGameOver, keeps the dialog from being reopened and the freeze
			// from being restarted on every frame.
			if(!isGameOver){
			TimeUp.gameObject.SetActive (true);
			OnGameOver ();
		}
	}
	}

	void timerMinus(){
		// Stops at 0 instead of going negative, which leaves levelTime at exactly 0 for the check
		// in Update.
		if (levelTime > 0) {
			levelTime--;
			timerText.text = levelTime.ToString();

		}
	}

	public void OnGamePause(){
		
		pauseDial.SetActive (true);
		// Kept so that OnGameResume can cancel the freeze when resume comes within the one-second
		// delay.
		pausing = StartCoroutine (OnLateGamePause (1));
	}

	public void OnGameOver(){
		isGameOver = true;
		gameOverDial.SetActive (true);
		StartCoroutine (OnLateGamePause (1));

	}

	public void OnLevelComplete(){
		isLevelComplete = true;
		if (PlayerPrefs.GetInt ("level") == 15) {
			nxtBtn.SetActive (false);
		}
		levelCompleteDial.SetActive (true);
		StartCoroutine (OnLateGamePause (2));
	}

	public void OnGameResume(){
		pauseDial.SetActive (false);
		StopCoroutine (pausing);

		Time.timeScale = 1.0f;
		AudioListener.pause = false;
	}

	public void OnGameReplay(){
		Application.LoadLevel ("Loading");
	}
	public void OnNextLevel(){
		// ulevels rises by one when the new level passes it: from level 3 with ulevels 3, level
		// becomes 4 and ulevels becomes 4.
		PlayerPrefs.SetInt ("level", PlayerPrefs.GetInt ("level") + 1);
		if (PlayerPrefs.GetInt ("level") > PlayerPrefs.GetInt ("ulevels"))
			PlayerPrefs.SetInt ("ulevels", PlayerPrefs.GetInt ("ulevels") + 1);
		Application.LoadLevel ("Loading");


	}

	public void MainMenu(){
		Application.LoadLevel ("MainManu");

	}

	public void MoreFun(){

	}

	IEnumerator OnLateGamePause(int t){
		// WaitForSeconds runs on scaled time, so the game keeps running for t seconds before
		// timeScale is set to 0.
		yield return new WaitForSeconds(t);
		Time.timeScale = 0.0f;
		AudioListener.pause = true;
	}

	public void UP (bool state) {
		up = state;
	}

	public void DOWN (bool state) {
		down = state;
	}

	public void RIGHT (bool state) {
		right = state;
	}

	public void LEFT (bool state) {
		left = state;
	}

}
