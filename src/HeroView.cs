using UnityEngine;

/// <summary>
/// The shop's hero tab; popupCharacter is its hero detail panel.
/// </summary>
public class HeroView : MonoBehaviour
{
    public static HeroView instance;
    public HeroDetail popupCharacter;

    void Awake()
    {
        instance = this;
    }
}
