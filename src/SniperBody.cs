/*
 * Relays sniper animation moments to the rest of the game. FireMomentAnimation raises the static
 * Fire event, which SniperControl and Hostage subscribe to. The aiming methods switch the zoom,
 * the scope canvas parts and this object's own children.
 */
using UnityEngine;


public class SniperBody : MonoBehaviour {

    public delegate void FireMoment();
    public static event FireMoment Fire;

    private Transform can;
    private Camera cam;
    private GameObject cnControl;
			
	void Start () {
        can = GameObject.Find("Canvas").transform;
        // The camera sits on this object's grandparent.
        cam = transform.parent.transform.parent.GetComponent<Camera>();
	}

    public void FireMomentAnimation()
    {
        Fire();
    }

    public void AimingOn()
    {
        PlayerPrefs.SetInt("Aiming", 1);        
        cam.fieldOfView = 25;
        can.GetChild(0).gameObject.SetActive(true);
        can.GetChild(2).gameObject.SetActive(true);        
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(2).gameObject.SetActive(false);
    }

    public void AimingOf()
    {
        PlayerPrefs.SetInt("Aiming", 0);        
        cam.fieldOfView = 65;       
        can.GetChild(0).gameObject.SetActive(false);
        can.GetChild(2).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetChild(2).gameObject.SetActive(true);
    }

    public void Reload()
    {
        PlayerPrefs.SetInt("FireButton", 0);
    }

    public void StartLoadAnimation()
    {
        // Sends StartMoment to this object and its ancestors; SniperControl.StartMoment plays the
        // start sound there. Having no receiver is allowed.
        SendMessageUpwards("StartMoment", SendMessageOptions.DontRequireReceiver);
    }
}
