using UnityEngine;

/// <summary>
/// The hero shown in the shop, with its upgrade effect.
/// </summary>
public class PanelPlayer : MonoBehaviour
{
    public static PanelPlayer instance;
    public ParticleSystem upgradeEff;
    public Animator anim;

    void Awake()
    {
        instance = this;
    }
}
