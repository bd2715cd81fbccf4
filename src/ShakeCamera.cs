using UnityEngine;

/// <summary>
/// Sits on the camera: shakes it around its place for a short time, then puts it back.
/// </summary>
public class ShakeCamera : MonoBehaviour
{
    public static ShakeCamera instance;

    Vector3 origin;
    float shakeTime;
    float power;

    void Awake()
    {
        instance = this;
        origin = transform.localPosition;
    }

    public void DoShakeSmall()
    {
        Shake(0.3f, 0.15f);
    }

    public void DoShakeTiny()
    {
        Shake(0.15f, 0.05f);
    }

    void Shake(float time, float amount)
    {
        shakeTime = time;
        power = amount;
    }

    void Update()
    {
        if (shakeTime > 0)
        {
            shakeTime -= Time.deltaTime;
            transform.localPosition = shakeTime > 0 ? origin + new Vector3(Random.Range(-power, power), Random.Range(-power, power)) : origin;
        }
    }
}
