/*
 * Serves as the player rig. Start reads the level pref, places the rig, enables that level's child
 * and sets the enemy count. The public methods handle the UI buttons for firing, aiming, pausing
 * and changing scenes. A shot runs in this order: Fire sets the animator trigger and the
 * FireButton pref, SniperBody.FireMomentAnimation raises Fire, and FireMoment spends one of six
 * bullet icons and spawns a bullet, reloading after the sixth. Pause changes the global time scale
 * and audio; Resume, Restart and MainMenu set time back to normal.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Sets up the level from the "level" pref, holds the enemy count that AimPoint decrements, and
/// handles the UI buttons.
/// </summary>
public class SniperControl : MonoBehaviour {
    
    public AudioClip fireSound;
    public AudioClip reloadingSound;
    public AudioClip startSound;
    public AudioClip clickSound;
    public Transform level;
    public Transform bullets;
    public Text totallEnemiesText;
    public Text killedEnemiesText;
    /// <summary>
    /// Enemies still to kill, set per level in Start and decremented by AimPoint. Levels 16 and up
    /// keep the Inspector value.
    /// </summary>
    public int totallEnemies;
    
    private GameObject sniper;
    private Animator sniperAnim;
    private GameObject sniperHand;
    private GameObject sniperMk12;
    private GameObject bulletInsPosition;
    private AudioSource aud;
    private GameObject can;
    private Camera cam;
    private Sprite regularMode;
    private Sprite aimMode;   
    /// <summary>
    /// Index of the next bullet icon to hide. It runs from 0 to 5 and goes back to 0 after the
    /// sixth shot.
    /// </summary>
    private int fireCounter;    
    
    /// <summary>
    /// FireMoment receives shots only while the rig is enabled. The flag is reset so that a new
    /// level starts with enemies outstanding.
    /// </summary>
    void OnEnable()
    {
        SniperBody.Fire += FireMoment;
        PlayerPrefs.SetInt("TotallEnemiesFlag",0);
    }

    void OnDisable()
    {        
        SniperBody.Fire -= FireMoment;       
    }

	void Start () {       
        // Needs this hierarchy: child 1's first child is the sniper, with an Animator and at least
        // three children, and child 0's first child marks where bullets spawn.
        sniper = transform.GetChild(1).transform.GetChild(0).gameObject;
        sniperAnim = sniper.GetComponent<Animator>();
        sniperHand = sniper.transform.GetChild(1).gameObject;
        sniperMk12 = sniper.transform.GetChild(2).gameObject;

        bulletInsPosition = transform.GetChild(0).transform.GetChild(0).gameObject;        

        sniperAnim.SetTrigger ("ShowGun");

        aud = GetComponent<AudioSource>();

        can = GameObject.Find("Canvas");
        cam = GetComponent<Camera>();

        regularMode = Resources.Load<Sprite>("Regular");
        aimMode = Resources.Load<Sprite>("Aim");

        // Replaces any click clip assigned in the Inspector with the Resources asset.
        clickSound = Resources.Load("Button Click") as AudioClip;

                
        // Each level enables level child (level - 1) and sets its own enemy count; that count must
        // match the enemies placed under the child, or the mission ends early or never.
        if (PlayerPrefs.GetInt("level") == 1)
        {
            transform.position = new Vector3(191.87f, 5.47f, 153.44f);
            transform.localRotation = Quaternion.Euler(0f, 290f, 0f);
            level.GetChild(0).gameObject.SetActive(true);
            totallEnemies = 1;
        }
        else if (PlayerPrefs.GetInt("level") == 2)
        {
            transform.position = new Vector3(193.49f, 5.04f, 177.8f);
            transform.localRotation = Quaternion.Euler(0f, 253.91f, 0f);
            level.GetChild(1).gameObject.SetActive(true);
            totallEnemies = 2;
        }
        else if (PlayerPrefs.GetInt("level") == 3)
        {
            transform.position = new Vector3(159.9f, 5.15f, 186.3f);
            transform.localRotation = Quaternion.Euler(0f, 200f, 0f);
            level.GetChild(2).gameObject.SetActive(true);
            totallEnemies = 3;
        }
        else if (PlayerPrefs.GetInt("level") == 4)
        {
            transform.position = new Vector3(110.22f, 5.15f, 186.3f);
            transform.localRotation = Quaternion.Euler(0f, 200f, 0f);
            level.GetChild(3).gameObject.SetActive(true);
            totallEnemies = 4;
        }
        else if (PlayerPrefs.GetInt("level") == 5)
        {
            transform.position = new Vector3(191.87f, 5.47f, 153.44f);
            transform.localRotation = Quaternion.Euler(0f, 290f, 0f);
            level.GetChild(4).gameObject.SetActive(true);
            totallEnemies = 5;
        }
        else if (PlayerPrefs.GetInt("level") == 6)
        {
            transform.position = new Vector3(191.87f, 5.47f, 153.44f);
            transform.localRotation = Quaternion.Euler(7.891585f, 342.3824f, -1.077421f);
            level.GetChild(5).gameObject.SetActive(true);
            totallEnemies = 1;
        }

        else if (PlayerPrefs.GetInt("level") == 7)
        {
            transform.position = new Vector3(191.87f, 5.47f, 153.44f);
            transform.localRotation = Quaternion.Euler(7.891585f, 342.3824f, -1.077421f);
            level.GetChild(6).gameObject.SetActive(true);
            totallEnemies = 2;
        }
        else if (PlayerPrefs.GetInt("level") == 8)
        {
            transform.position = new Vector3(135.58f, 6.21f, 169.16f);
            transform.localRotation = Quaternion.Euler(0f, 72.03f, 0f);
            level.GetChild(7).gameObject.SetActive(true);
            totallEnemies = 3;
        }
        else if (PlayerPrefs.GetInt("level") == 9)
        {
            transform.position = new Vector3(154.01f, 4.94f, 186.4f);
            transform.localRotation = Quaternion.Euler(0f, 110.67f, 0f);
            level.GetChild(8).gameObject.SetActive(true);
            totallEnemies = 4;
        }
        else if (PlayerPrefs.GetInt("level") == 10)
        {
            transform.position = new Vector3(265f, 3.1f, 173.5f);
            transform.localRotation = Quaternion.Euler(0f, 257.2f, 0f);
            level.GetChild(9).gameObject.SetActive(true);
            totallEnemies = 3;
        } 
        else if (PlayerPrefs.GetInt("level") == 11)
        {
            transform.position = new Vector3(275.5965f, 3.466072f, 133.3723f);
            transform.localRotation = Quaternion.Euler(0.1719666f, 291.5537f, 0f);
            level.GetChild(10).gameObject.SetActive(true);
            totallEnemies = 3;
        }
        else if (PlayerPrefs.GetInt("level") == 12)
        {
            transform.position = new Vector3(175.7f, 22.1f, 208.63f);
            transform.localRotation = Quaternion.Euler(37.74623f, 245.1114f, 3.051758E-05f);
            level.GetChild(11).gameObject.SetActive(true);
            totallEnemies = 3;
        }
        else if (PlayerPrefs.GetInt("level") == 13)
        {
            transform.position = new Vector3(175.7f, 22.1f, 208.63f);
            transform.localRotation = Quaternion.Euler(37.74623f, 245.1114f, 3.051758E-05f);
            level.GetChild(12).gameObject.SetActive(true);
            totallEnemies = 4;
        }
        else if (PlayerPrefs.GetInt("level") == 14)
        {
            transform.position = new Vector3(201.9481f, 4.987078f, 164.298f);
            transform.localRotation = Quaternion.Euler(7.494202f, 7.219269f, 0f);
            level.GetChild(13).gameObject.SetActive(true);
            totallEnemies = 5;
        }
        else if (PlayerPrefs.GetInt("level") == 15)
        {
            transform.position = new Vector3(207.6095f, 16.75141f, 180.9558f);
            transform.localRotation = Quaternion.Euler(22.72466f, 211.6606f, -1.525879E-05f);
            level.GetChild(14).gameObject.SetActive(true);
            totallEnemies = 7;
        }
        else if (PlayerPrefs.GetInt("level") == 16)
        {
            // Levels 16 to 19, and any other value, only set the position. No level child is
            // enabled, and totallEnemies keeps its Inspector value.
            transform.position = new Vector3(177f, 2.47f, 152f);
        }
        else if (PlayerPrefs.GetInt("level") == 17)
        {
            transform.position = new Vector3(177f, 2.47f, 152f);
        }
        else if (PlayerPrefs.GetInt("level") == 18)
        {
            transform.position = new Vector3(177f, 2.47f, 152f);
        }
        else if (PlayerPrefs.GetInt("level") == 19)
        {
            transform.position = new Vector3(177f, 2.47f, 152f);
        }
        else
        {
            transform.position = new Vector3(177f, 2.47f, 152f);
        }

        // Example: with 3 enemies, the texts read "3" and " / 3". The first text shows the
        // remaining count, starting at the total.
        totallEnemiesText.text = " / " + totallEnemies.ToString();
        killedEnemiesText.text = totallEnemies.ToString();

               

    }

    void Update()
    {



    }

    /// <summary>
    /// FireButton stays 1 until FireUP. Until then, AimPoint treats every physics step as a shot at
    /// whatever is under its ray.
    /// </summary>
    public void Fire()
    {
        sniperAnim.SetTrigger("Fire");
        PlayerPrefs.SetInt("FireButton", 1);
    }
    
    public void FireUP () {
        PlayerPrefs.SetInt("FireButton", 0);
    }

    /// <summary>
    /// The toggle reads the Aiming bool back from the animator. While aiming, rotation slows from
    /// 500 to 150 and button 1 shows the Regular sprite.
    /// </summary>
    public void Aiming()
    {
        if (sniperAnim.GetBool("Aiming") == false)
        {
            sniperAnim.SetBool("Aiming", true);
            GetComponent<AimPoint>().speedToRotate = 150;
            can.transform.GetChild(1).GetComponent<Image>().overrideSprite = regularMode;
        }
        else
        {
            sniperAnim.SetBool("Aiming",false);
            GetComponent<AimPoint>().speedToRotate = 500;
            can.transform.GetChild(1).GetComponent<Image>().overrideSprite = aimMode;            
        }
    }

    /// <summary>
    /// A time scale of 0 stops FixedUpdate and time-based motion. ACU flips between 0 and 1 on each
    /// pause, and any other stored value is left as it is.
    /// </summary>
    public void Pause()
    {     
        Click();
        Time.timeScale = 0f;
        AudioListener.pause = true;
        AudioListener.volume = 0;
        can.transform.GetChild(6).gameObject.SetActive(true);
        can.transform.GetChild(13).gameObject.SetActive(true);
        PlayerPrefs.SetString("Pause","ac");
        
        if (PlayerPrefs.GetInt("ACU") == 0)
        {
            PlayerPrefs.SetInt("ACU", 1);
        }
        
        else if (PlayerPrefs.GetInt("ACU") == 1)
        {
            PlayerPrefs.SetInt("ACU", 0);
        }        
    }

    public void Resume()
    {
        Click();
        Time.timeScale = 1f;
        can.transform.GetChild(6).gameObject.SetActive(false);
        can.transform.GetChild(13).gameObject.SetActive(false);

        // Audio comes back only when the Sound pref is 0; otherwise it stays paused and muted as
        // Pause left it.
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            AudioListener.pause = false;
            AudioListener.volume = 1;
        }        
    }

    public void Restart()
    {
        Click();
        // The time scale persists across scene loads, so it is reset here in case the game was
        // paused.
        Time.timeScale = 1f;
        can.transform.GetChild(15).gameObject.SetActive(true);

        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            AudioListener.pause = false;
            AudioListener.volume = 1;
        }
        
        // Always reloads the "Level1" scene; the level played is picked by the level pref in
        // Start.
        Application.LoadLevel("Level1");
    }

    public void MainMenu()
    {
        Click();
        Time.timeScale = 1f;
        can.transform.GetChild(15).gameObject.SetActive(true);

        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            AudioListener.pause = false;
            AudioListener.volume = 1;
        }
       
        Application.LoadLevel("MainManu");
    }    
    
    /// <summary>
    /// Runs after the sixth shot. It drops the zoom to 65 and hides canvas child 0, but leaves the
    /// animator's Aiming bool unchanged.
    /// </summary>
    public void Reload()
    {
        can.transform.GetChild(0).gameObject.SetActive(false);
        cam.fieldOfView = 65;
        sniperAnim.SetTrigger("Reload");
        aud.PlayOneShot(reloadingSound);
        sniperHand.SetActive(true);
        sniperMk12.SetActive(true);
    }

    public void FireMoment()
    {
        // Needs at least six bullet children. Example: with fireCounter 5, icon 5 is hidden and
        // the counter becomes 6. The reload branch then hides canvas child 2, reloads, resets the
        // counter to 0 and shows every icon again.
        bullets.GetChild(fireCounter).gameObject.SetActive(false);
        fireCounter += 1;
        aud.PlayOneShot(fireSound);
        // The bullet takes the rig's rotation, not the spawn point's.
        Instantiate(Resources.Load("Bullet"), bulletInsPosition.transform.position, transform.rotation);

       if(fireCounter == 6)
       {           
            can.transform.GetChild(2).gameObject.SetActive(false);
            Reload();
            fireCounter = 0;

            foreach(Transform child in bullets)
            {
                child.gameObject.SetActive(true);
            }      
        }      
    }

    public void StartMoment()
    {
        print("Start load");
        aud.PlayOneShot(startSound);
    }

    void Click()
    {
        aud.PlayOneShot(clickSound);
    }
}
