using UnityEngine;

/// <summary>
/// Kills counted for the level's mission.
/// </summary>
public class MissionBar : MonoBehaviour
{
    public static int KILL_COUNT;
}
