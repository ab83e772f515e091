/*
 * Makes the hostage react to play. Each shot raised by SniperBody.Fire sends it running toward its
 * current waypoint. Entering WayPoint-tagged triggers steps it through the list until it reaches a
 * mission-complete result. Once AimPoint sets the TotallEnemiesFlag pref, it heads for the last
 * waypoint instead. Dead plays the death and schedules the GameOver scene.
 */
using UnityEngine;


public class Hostage : MonoBehaviour {

    public Transform waypoints;

    private Animator anim;
    private Transform can;
    private AudioSource aud;
    private AudioClip deadSound;
    private int i;
    private int deadCounter;

    /// <summary>
    /// Run is subscribed only while this component is enabled; Dead disables it, which unsubscribes
    /// it.
    /// </summary>
    void OnEnable()
    {
        SniperBody.Fire += Run;       
    }

    void OnDisable()
    {
        SniperBody.Fire -= Run;        
    }

	void Start () {
        anim = GetComponent<Animator>();
        can = GameObject.Find("Canvas").transform;

        aud = gameObject.AddComponent<AudioSource>();
        deadSound = Resources.Load("EnemyDeathSound2") as AudioClip;
	}

    void OnAnimatorMove()
    {
        transform.Translate(Vector3.forward * Time.deltaTime * anim.GetFloat("Speed"), Space.World);        
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "WayPoint")
        {
            print("Hide to other location");
            col.gameObject.SetActive(false);
            anim.SetBool("Run", false);

            // i stops at the last index. Entering any waypoint while already at the last index
            // applauds and schedules the result 2 s later.
            if (i < waypoints.childCount - 1)
            {
                i += 1;               
            }
            else
            {
                print("Good Job Mission Complete");
                anim.SetTrigger("Applase");
                Invoke("MissionComplete", 2);               
            }

            if (PlayerPrefs.GetInt("TotallEnemiesFlag") == 1)
            {
                Free();

                // The name match and the IsInvoking check keep MissionComplete from being
                // scheduled twice.
                if (col.gameObject.name == waypoints.GetChild(waypoints.childCount - 1).gameObject.name && !IsInvoking("MissionComplete"))
                {
                    anim.SetTrigger("Applase");
                    Invoke("MissionComplete", 2);
                }                
            }           
        }       
    }

    public void Dead()
    {
        // Both AimPoint and enemy shots call this, so deadCounter limits the effect to the first
        // call. Removing the collider and Rigidbody stops further trigger hits.
        if (deadCounter < 1)
        {
            print("GameOver hostage is dead");
            Invoke("LoadGameOver", 2.5f);
            aud.PlayOneShot(deadSound);
            anim.SetTrigger("Dead");
            Time.timeScale = 1;
            deadCounter += 1;
            GetComponent<BoxCollider>().enabled = false;
            GetComponent<Hostage>().enabled = false;
            Destroy(GetComponent<Rigidbody>());
        }
    }

    public void Run()
    {
        transform.LookAt(waypoints.GetChild(i));            
        anim.SetBool("Run", true);
    }

    public void Free()
    {
        transform.LookAt(waypoints.GetChild(waypoints.childCount - 1));
        anim.SetBool("Run", true);
    }

    void LoadGameOver()
    {
        can.transform.GetChild(15).gameObject.SetActive(true);
        PlayerPrefs.SetInt("Condition", 2);
        Application.LoadLevel("GameOver");
    }      

    void MissionComplete()
    {
        can.transform.GetChild(15).gameObject.SetActive(true);
        PlayerPrefs.SetInt("Condition", 1);
        Application.LoadLevel("GameOver");
        print("Good Job All enemies are killed");
    }
}
