using UnityEngine;

/// <summary>
/// EnemyFind's twin for enemy missiles: turns its object toward the player at rotation degrees a
/// second for timeTrace seconds (-1: 100 s).
/// </summary>
public class PlayerFind : MonoBehaviour
{
    public float rotation = 180;
    public float timeTrace = -1;
    private float timeCount;

    // Start, not OnEnable: AddComponent runs OnEnable before the caller sets timeTrace.
    void Start()
    {
        timeCount = timeTrace != -1 ? timeTrace : 100;
    }

    void Update()
    {
        if (timeCount > 0)
        {
            timeCount -= Time.deltaTime;
            TurnToward(transform, PlayerController.instance.transform.position, rotation * Time.deltaTime);
        }
    }

    /// <summary>
    /// Turns obj's up toward target by at most maxDegrees, the short way round (CoinEffect too).
    /// </summary>
    public static void TurnToward(Transform obj, Vector3 target, float maxDegrees)
    {
        var angle = Constant.GetAngle(obj.position, target) - 90 - obj.eulerAngles.z;
        angle = ((angle % 360) + 540) % 360 - 180;
        obj.eulerAngles += Vector3.forward * Mathf.Clamp(angle, -maxDegrees, maxDegrees);
    }
}
