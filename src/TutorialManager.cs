using UnityEngine;

/// <summary>
/// The tutorial level's step; each finished mission moves it on.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public static TutorialManager instance;
    public int step;

    void Awake()
    {
        instance = this;
    }
}
