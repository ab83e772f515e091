/*
 * Unlocks this level's button at start when its id is at or below the saved "ulevels" value,
 * hiding the lock and enabling the Button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level : MonoBehaviour
{
	public int LeveLId;
	public GameObject xLock;
	public bool Locked=true;

	void Start ()
	{

		// Seeds 0 on first run, so at first only ids of 0 or below unlock.
		if( !PlayerPrefs.HasKey("ulevels"))
		{
			PlayerPrefs.SetInt ("ulevels", 0);
			PlayerPrefs.Save (); 
		} 
		if (LeveLId <= PlayerPrefs.GetInt ("ulevels"))
		{
			xLock.SetActive(false);
			Locked=false;
			GetComponent<Button> ().enabled= true;

		}
	
	}

	// Update is called once per frame
	void Update ()
	{
		
	}


}
