using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Abilities bought for every hero; the saved level indexes their table (LUCK: Constant.luckyRate).
/// </summary>
public class AbilityItem : MonoBehaviour
{
    public enum ABILITY_TYPE
    {
        LUCK
    }

    public static int GetAbility(ABILITY_TYPE type)
    {
        return ObscuredPrefs.GetInt("Ability" + type, 0);
    }
}
