/*
 * Shows the mission-failed object and ends the gun's zoom when a collider tagged Enemy enters this
 * object's trigger.
 */
using UnityEngine;

public class LevelFailEnemy : MonoBehaviour {
    public GameObject MisisonFailed;
    public Gun gun;
	// Use this for initialization
	void Start () {
        gun = FindObjectOfType<Gun>();
	
	}
	
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            gun.Zooming = false;
            MisisonFailed.SetActive(true);
        }
    }
	void Update () {
	
	}
}
