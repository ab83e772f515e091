/*
 * Steers an enemy along a chain of waypoint children, or toward the hostage once alertTrigger is
 * set, and carries out its shots and its death. Waypoint progress lives in index i, which
 * Trigger-tagged colliders advance. FireMomentEnemy fires at most twice, and each shot calls
 * Hostage.Dead. Dead, called by AimPoint, replaces the enemy with a ragdoll.
 */
using UnityEngine;


public class EnemyControler : MonoBehaviour {

    public Transform waypoints;
    public Transform hostage;
    public Transform muzzlePosition;
    public bool alertTrigger;
    public bool patroling;

    private Animator anim;
    private AudioSource aud;
    private AudioClip fire;
    private Transform can;   
    /// <summary>
    /// Index of the waypoint child being steered toward; it is reset to 0 as soon as it reaches
    /// childCount.
    /// </summary>
    private int i;
    private int firingCounter;

	void Start () {
        anim = GetComponent<Animator>();
        anim.SetBool("Patroling", patroling);

        aud = GetComponent<AudioSource>();
        fire = Resources.Load("AK-47 Single Shot2") as AudioClip;

        can = GameObject.Find("Canvas").transform;
	}

    void Update()
    {
        if (patroling)
        {
            if (!alertTrigger)
            {
                // RotateTowards works in radians, so turning is capped at 2 radians per second.
                // The vector's length does not matter, because LookRotation uses only its
                // direction.
                float step = 2f * Time.deltaTime;
                Vector3 target = waypoints.GetChild(i).position - transform.position;
                Vector3 newDir = Vector3.RotateTowards(transform.forward, target, step, 100);

                transform.rotation = Quaternion.LookRotation(newDir);
            }

            else if (alertTrigger)
            {
                float step = 2f * Time.deltaTime;
                Vector3 target = hostage.position - transform.position;
                Vector3 newDir = Vector3.RotateTowards(transform.forward, target, step, 100);

                transform.rotation = Quaternion.LookRotation(newDir);

                // Runs every frame while alerted, so canvas children 0 to 2 are hidden again even
                // if something re-enables them.
                can.GetChild(0).gameObject.SetActive(false);
                can.GetChild(1).gameObject.SetActive(false);
                can.GetChild(2).gameObject.SetActive(false);
            }
        }       
    }

    /// <summary>
    /// Defining this callback stops the Animator from applying root motion itself. Movement instead
    /// comes from the Speed parameter, in world units per second.
    /// </summary>
    void OnAnimatorMove()
    {     
        transform.Translate(Vector3.forward * Time.deltaTime * anim.GetFloat("Speed"), Space.World);       
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Trigger")
        {
            i += 1;
            // Deactivating the trigger keeps it from advancing i twice. After the last trigger,
            // child 0 is reactivated at once and the rest 3 s later by ActiveWayPoints.
            col.gameObject.SetActive(false);

            if (waypoints.childCount == i)
            {
                waypoints.GetChild(0).gameObject.SetActive(true);
                i = 0;
                Invoke("ActiveWayPoints", 3);
            }
        }        
    }

    void ActiveWayPoints()
    {
        foreach (Transform child in waypoints.GetComponent<Transform>())
        {            
            child.gameObject.SetActive(true);
        }
    }

    public void FireMomentEnemy()
    {
        // Counter 0 fires. Counter 1 clears the Fire bool and fires again. From 2 on, only the
        // bool is cleared, so there are at most two shots.
        if (firingCounter < 2)
        {
            print("FireMomentEnemy");
            print("Mission Fail the hostage is dead");
            if (firingCounter == 1)
            {
                anim.SetBool("Fire", false);
            }

            firingCounter += 1;

            aud.PlayOneShot(fire);

            var muzzleFlash = Instantiate(Resources.Load("Gun"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            muzzleFlash.transform.parent = muzzlePosition;
            muzzleFlash.transform.localPosition = new Vector3(0, 0, 0);
            muzzleFlash.transform.localEulerAngles = new Vector3(0, 0, 270);

            hostage.GetComponent<Hostage>().Dead();           
        }

        else
        {
            anim.SetBool("Fire", false);            
        }
    }

    void MuzzleDestroy()
    {
        // Destroys the flash only when it is the sole child.
        if (muzzlePosition.childCount == 1)
        {
            Destroy(muzzlePosition.transform.GetChild(0).gameObject);
        }
    }

    public void Dead()
    {
        Instantiate(Resources.Load("RagDollMarine"), transform.position, Quaternion.identity);                        
        gameObject.SetActive(false);           
        Time.timeScale = 1;
    }
}
