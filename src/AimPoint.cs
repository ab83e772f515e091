/*
 * Casts a ray from this object's first child every physics step and turns what it hits into game
 * results. A shot at an Enemy within 190 units kills it and counts down
 * SniperControl.totallEnemies, and the last kill schedules the result scene. A shot at a Hostage
 * ends the game. The same step also applies look rotation. Other scripts reach this one through
 * PlayerPrefs keys rather than references: SniperControl and SniperBody write FireButton, and this
 * script writes TotallEnemiesFlag for Hostage.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class AimPoint : MonoBehaviour {

    public Texture2D aimWhite;
    public Texture2D aimRed;
    /// <summary>
    /// Last Enemy or Hostage under the ray. It is cleared only when the ray hits some other
    /// collider, so a miss or a target beyond range keeps the old value.
    /// </summary>
    public GameObject currentEnemy;
    public GameObject convictKill;
    public Text enemiesKilledText;
    /// <summary>
    /// Degrees per second per unit of axis input; SniperControl.Aiming switches it between 150 and
    /// 500.
    /// </summary>
    public float speedToRotate;
    public bool active;
    /// <summary>
    /// Latches after a hostage kill, so game over is scheduled once even though FireButton stays 1
    /// over several steps.
    /// </summary>
    public bool onceTemp;

    private Rect position;
    private GameObject cam;
    private GameObject can;
    private Touch touch;
    private float yRotaion;
    private float xRotaion;

	/// <summary>
	/// Clears the shared prefs so that no input, fire press or enemy-done flag left from an earlier
	/// scene acts on the first step.
	/// </summary>
	void Start () {
        PlayerPrefs.SetFloat("xaxis", 0);
        PlayerPrefs.SetFloat("yaxis", 0);
        PlayerPrefs.SetInt("Aiming",0);
        can = GameObject.Find("Canvas");
        cam = this.gameObject;
        position = new Rect((Screen.width - aimWhite.width) / 2, (Screen.height - aimWhite.height) / 2, aimWhite.width, aimWhite.height);
        PlayerPrefs.SetInt("FireButton", 0);
        PlayerPrefs.SetInt("TotallEnemiesFlag", 0);                   
    }
    
    void FixedUpdate()
    {
        RaycastHit hit;
        Vector3 forword = cam.transform.GetChild(0).transform.TransformDirection(Vector3.forward);

        if (Physics.Raycast(cam.transform.GetChild(0).transform.position, forword,out hit, Mathf.Infinity))
        {           
            if (hit.collider.tag == "Enemy" || hit.collider.tag == "Hostage")
            {
                // 190 matches the length of the debug ray drawn below. Targets beyond it are
                // ignored and leave active and currentEnemy as they were.
                if (hit.distance < 190)
                {
                    active = true;
                                       
                    if (hit.collider.tag == "Enemy")
                    {                        
                        PlayerPrefs.SetString("CurrentEnemy", hit.collider.gameObject.name);
                        currentEnemy = hit.collider.gameObject;
                                                
                        // FireButton stays 1 until FireUP or SniperBody.Reload clears it. Dead
                        // deactivates the enemy, so later rays stop hitting it.
                        if (PlayerPrefs.GetInt("FireButton") == 1)
                        {                         
                            currentEnemy.GetComponent<EnemyControler>().Dead();

                            // Example: level 2 starts at 2. The first kill leaves 1. The second
                            // leaves 0, raises TotallEnemiesFlag and loads the result scene 12 s
                            // later. If the count was already 0, the scene loads after 0.1 s
                            // instead.
                            if (this.GetComponent<SniperControl>().totallEnemies > 0)
                            {
                                this.GetComponent<SniperControl>().totallEnemies -= 1;
                                enemiesKilledText.text = this.GetComponent<SniperControl>().totallEnemies.ToString();               
                               
                                if (this.GetComponent<SniperControl>().totallEnemies == 0)
                                {
                                    PlayerPrefs.SetInt("TotallEnemiesFlag",1);
                                    Invoke("MissionComplete", 12f);          
                                }                               
                            }
                            else
                            {
                                Invoke("MissionComplete", 0.1f);
                                print("AimPoint mission complete else condition");
                            }
                        }
                    }
                    else if (PlayerPrefs.GetInt("FireButton") == 1 && !onceTemp && hit.collider.tag == "Hostage")
                    {
                        print("You kill the Hostage GAME OVER");
                        can.transform.GetChild(5).gameObject.SetActive(true);

                        currentEnemy = hit.collider.gameObject;
                        currentEnemy.GetComponent<Hostage>().Dead();
                                                
                        Invoke("LoadGameOver", 2.5f);

                        onceTemp = true;
                    }                
                }               
            }

            else
            {
                active = false;
                currentEnemy = null;
                PlayerPrefs.SetString("CurrentEnemy", null);
            }           
        }
        
        Vector3 fwd = cam.transform.GetChild(0).transform.TransformDirection(Vector3.forward) * 190;

        Debug.DrawRay(cam.transform.GetChild(0).transform.position, fwd, Color.red);


        // These are quaternion components, not angles. For a pure pitch, |x| < 0.3 means under
        // about 35 degrees, since 2·asin(0.3) ≈ 34.9; past that, the rotation snaps back to
        // identity.
        yRotaion = transform.rotation.y;
        xRotaion = transform.rotation.x;

        if (xRotaion < 0.3 && xRotaion > -0.3)
        {
            // yaxis drives pitch (negated) and xaxis drives yaw. Example: yaxis 1, a 0.02 s step
            // and speed 150 pitch by -3 degrees.
            this.transform.Rotate(-PlayerPrefs.GetFloat("yaxis") * Time.deltaTime * speedToRotate, PlayerPrefs.GetFloat("xaxis") * Time.deltaTime * speedToRotate, 0);
        }                    
        else
        {        
            transform.rotation = Quaternion.identity;
        }
        
        // Rotating about two axes builds up roll; zeroing z keeps the view level.
        transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);

        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Ended)
            {
                PlayerPrefs.SetFloat("xaxis", 0);
                PlayerPrefs.SetFloat("yaxis", 0);
            }
                            
            if (touch.phase == TouchPhase.Stationary)
            {
                PlayerPrefs.SetFloat("xaxis", 0);
                PlayerPrefs.SetFloat("yaxis", 0);
            }
                        
            if (touch.phase == TouchPhase.Canceled)
            {
                PlayerPrefs.SetFloat("xaxis", 0);
                PlayerPrefs.SetFloat("yaxis", 0);
            }

            if (touch.phase == TouchPhase.Began)
            {
                PlayerPrefs.SetFloat("xaxis", 0);
                PlayerPrefs.SetFloat("yaxis", 0);
            }

            if (touch.phase == TouchPhase.Moved)
            {
                PlayerPrefs.SetFloat("xaxis", 0);
                PlayerPrefs.SetFloat("yaxis", 0);
            }
        } 
    }

    /// <summary>
    /// Differs from MissionComplete only in storing Condition 2 instead of 1 before loading the
    /// GameOver scene.
    /// </summary>
    void LoadGameOver()
    {
        can.transform.GetChild(15).gameObject.SetActive(true);
        PlayerPrefs.SetInt("Condition",2);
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
