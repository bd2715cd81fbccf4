using UnityEngine;

/// <summary>
/// The special button: each hit on an unfrozen enemy charges it, up to killMax.
/// </summary>
public class BtSpecial : MonoBehaviour
{
    public static BtSpecial instance;
    public int killMax = 30;
    public int killCount;

    void Awake()
    {
        instance = this;
    }

    public void Init()
    {
        killCount = 0;
    }

    public void AddKill()
    {
        killCount = Mathf.Min(killCount + 1, killMax);
    }
}
