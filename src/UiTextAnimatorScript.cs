/*
 * Typewriter effect: Awake captures the Text's content and clears it, then a coroutine appends one
 * character every 0.125 seconds, so 40 characters take 5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiTextAnimatorScript : MonoBehaviour
{
	private Text txt;

	private string story;

	private void Awake(){

		txt = GetComponent<Text> ();

		story = txt.text;

		txt.text = "";

		StartCoroutine("PlayText");

	}

	IEnumerator PlayText(){
		foreach(char c in story){

			txt.text += c;

			yield return new WaitForSeconds (0.125f);
		}
	}
}
