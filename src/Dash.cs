using UnityEngine;

/// <summary>
/// The dash charge: used by Active, ready again after cooldown seconds.
/// </summary>
public class Dash : MonoBehaviour
{
    public static Dash instance;
    public bool canDash = true;
    public float cooldown = 2f;

    void Awake()
    {
        instance = this;
    }

    public void Active()
    {
        canDash = false;
        Invoke("Ready", cooldown);
    }

    void Ready()
    {
        canDash = true;
    }
}
