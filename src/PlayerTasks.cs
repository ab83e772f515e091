/*
 * Moves the player through a chain of target points. Start gathers the children of the objects
 * tagged targetobj and noob as target and fruit points, and shows the first target. Each trigger
 * hit on a BigCube either advances to the next target or, when the pointer equals the canvas
 * manager's CheckPoint, sets levelcomplete. GamePlayCanvasManager then banks the earnings, and the
 * complete panel appears one second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerTasks : MonoBehaviour {
	public GameObject LevelComplete;
	public GameObject Targetobj;
	public List<GameObject> TargetPoints = new List<GameObject>();
	public GameObject currenttarget;
	public int targetpointer;
	public GameObject fruitobj;
	public List<GameObject>fruitPoints = new List<GameObject>();
	public GameObject currentfruit;
	public GameObject GameObj;
	public bool levelcomplete =false;
	public GamePlayCanvasManager gameplayscript;
	public int curentearning;
	public int fruitpointer=0;


	void Awake() {
		gameplayscript = GameObj.GetComponent ("GamePlayCanvasManager") as GamePlayCanvasManager;
	}
	// Use this for initialization
	void Start () {
		gameplayscript = GameObj.GetComponent ("GamePlayCanvasManager") as GamePlayCanvasManager;
		Targetobj = GameObject.FindGameObjectWithTag ("targetobj");
		for (int i = 0; i < Targetobj.transform.childCount; i++) {
			TargetPoints.Add (Targetobj.transform.GetChild (i).gameObject);
		}
		TargetPoints [targetpointer].SetActive (true);
		currenttarget = GameObject.FindGameObjectWithTag ("BigCube");
		fruitobj = GameObject.FindGameObjectWithTag ("noob");
		for (int i = 0; i < fruitobj.transform.childCount; i++) {
			fruitPoints.Add (fruitobj.transform.GetChild (i).gameObject);
		}
		currentfruit = fruitPoints[fruitpointer];
	}
	
	// Update is called once per frame

	void Update () {
	}

	void OnTriggerEnter(Collider col){
		if (col.gameObject.tag=="BigCube") {
			// Each hit adds 250, and the running total is saved as "Earning", which the canvas
			// manager adds to TotalEarning once the last checkpoint completes the level.
			curentearning = curentearning + 250;
			PlayerPrefs.SetInt ("Earning", curentearning);
			// With CheckPoint 2, hits at pointers 0 and 1 advance, and the hit at pointer 2
			// completes the level; the body then stays kinematic.
			if (targetpointer == gameplayscript.CheckPoint) {
				levelcomplete = true;
				gameObject.GetComponent<Rigidbody> ().isKinematic = true;
				StartCoroutine(Stop());
			} else {
				gameObject.GetComponent<Rigidbody> ().isKinematic = true;
				col.gameObject.SetActive(false);
				// fruitPoints is indexed by the target pointer, so it needs an entry for every
				// target that is passed.
				fruitPoints[targetpointer].SetActive (false);
				targetpointer++;
				TargetPoints [targetpointer].SetActive (true);
				// The body is frozen on each hit and released two seconds later by dontStop.
				StartCoroutine (dontStop ());
			}
		}
	}

	IEnumerator dontStop(){
		yield return new WaitForSeconds (2);
		gameObject.GetComponent<Rigidbody>().isKinematic = false;
	}

	IEnumerator Stop(){
		yield return new WaitForSeconds (1);
		LevelComplete.SetActive (true);
		gameObject.GetComponent<Rigidbody>().isKinematic = true;
	}

}
