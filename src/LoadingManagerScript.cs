/*
 * Shows the description for the stored level index and plays a click on start; the OK button plays
 * the click, shows the loading object and loads the GamePlay scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManagerScript : MonoBehaviour {
	public GameObject[] description;
    public AudioClip Click;
    public GameObject Loading;
	void Start () {
        playClickSound();
        Loading.SetActive(false);
		description [PlayerPrefs.GetInt ("level")].SetActive (true);
	
	}
	
	public void OkBtn(){
        playClickSound();
        Loading.SetActive(true);
        SceneManager.LoadScene("GamePlay");



	}
    void playClickSound()
    {
        gameObject.GetComponent<AudioSource>().PlayOneShot(Click);
    }

	

	// Update is called once per frame
	void Update () {
	
	}
}
