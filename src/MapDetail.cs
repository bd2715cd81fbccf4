using UnityEngine;

/// <summary>
/// The map, level and mode being played.
/// </summary>
public class MapDetail : MonoBehaviour
{
    public static int selectedMap;
    public static int selectedLevel;
    public static Constant.GAME_MODE GAME_MODE;
}
