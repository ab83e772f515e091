/*
 * Controls level selection. A level button stores the chosen level under "level", and both it and
 * the back button hide the banner and start a coroutine. That coroutine shows the loading screen,
 * lets Update fill the bar, then loads the scene once the bar is full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
public AudioClip Click;
public GameObject loading;
bool isLoading;
public Image LoadingImageFiller;
public float LoadinGSpeed=0.02f;	
		
	void Start ()
	{
		ADController.instance.RequestBanner();	
		
	}
		 void Update()
    {

        if (isLoading)
        {
            LoadingImageFiller.fillAmount += LoadinGSpeed * Time.deltaTime;

        }

    }
	public void LevelToLoad (int Lvl)
	{
		ADController.instance.DestroyBanner();
		playClickSound();
		PlayerPrefs.SetInt ("level", Lvl);
		StartCoroutine(Loading("GamePlay"));


	}


	IEnumerator Loading(string scenename)
    {
		loading.SetActive(true);
        isLoading = true;
		// Image.fillAmount is clamped to 1, so the exact check is reached. At the default 0.02 per
		// second, a bar starting from 0 takes 50 seconds.
		yield return new WaitUntil(() => LoadingImageFiller.fillAmount == 1);
		isLoading=false;
		SceneManager.LoadScene(scenename);
	}
public void back ()
	{
		
		ADController.instance.DestroyBanner();
		loading.SetActive(true);
		playClickSound();

	StartCoroutine(Loading("MainManu"));

	}


	void playClickSound()
	{
		gameObject.GetComponent<AudioSource> ().PlayOneShot (Click);

	}
}
