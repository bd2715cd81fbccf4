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
            var angle = Constant.GetAngel(transform.position, PlayerController.instance.transform.position) - 90 - transform.eulerAngles.z;
            angle = ((angle % 360) + 540) % 360 - 180;
            transform.eulerAngles += Vector3.forward * Mathf.Clamp(angle, -rotation * Time.deltaTime, rotation * Time.deltaTime);
        }
    }
}
