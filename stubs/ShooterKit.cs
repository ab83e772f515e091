// Stand-in for the shooter kit's classes that the sniper mode uses, called members only.
using UnityEngine;

public class Gun : MonoBehaviour
{
    public int IndexZoom;
    public bool Zooming;
}

/// <summary>Hands its Gun to the listeners of getGun when it starts.</summary>
public class GunHanddle : MonoBehaviour
{
    public delegate void GetGun(Gun gun);
    public static event GetGun getGun;

    void Start()
    {
        getGun?.Invoke(GetComponent<Gun>());
    }
}

public class FPSController : MonoBehaviour
{
    public float breath;

    public void Holdbreath(float value)
    {
        breath = value;
    }
}

public class AS_ActionCamera : MonoBehaviour
{
}
