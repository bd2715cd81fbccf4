using UnityEngine;

/// <summary>
/// Colours of a pooled particle burst: its particles start between color1 and color2.
/// </summary>
public class ParticleColor : MonoBehaviour
{
    public Color color1;
    public Color color2;

    public void InitColor(Color aColor1, Color aColor2)
    {
        color1 = aColor1;
        color2 = aColor2;
    }
}
