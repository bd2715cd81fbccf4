using UnityEngine;

/// <summary>
/// Counts kills that follow each other within comboTime seconds.
/// </summary>
public class Combo : MonoBehaviour
{
    public static Combo instance;
    public float comboTime = 2f;
    public int combo;
    public int highestCombo;

    float lastKill = -100f;

    void Awake()
    {
        instance = this;
    }

    public void AddCombo(Vector3 position)
    {
        combo = Time.time - lastKill <= comboTime ? combo + 1 : 1;
        lastKill = Time.time;
        highestCombo = Mathf.Max(highestCombo, combo);
    }

    /// <summary>
    /// Score multiplier: 1, plus 1 for every 5 kills of the running combo.
    /// </summary>
    public int GetScoreBonus()
    {
        return 1 + combo / 5;
    }
}
