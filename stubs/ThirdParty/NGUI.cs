// Stand-in for the NGUI asset: widgets hold their values, UIGrid lays out its active children,
// the tweens run from `from` to `to` over `duration` (unscaled time) while enabled.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public abstract class UIBasicSprite : UIWidget
{
    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    public string spriteName;
}

public class UI2DSprite : UIBasicSprite
{
    public Sprite sprite2D;
}

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    // Places the active children in one row, a cell apart.
    public void Reposition()
    {
        int n = 0;
        // Unlike NGUI's UIGrid, no cellHeight, maxPerLine, sorting or pivot is applied here, so
        // the row never wraps.
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.activeSelf)
            {
                t.localPosition = new Vector3(cellWidth * n++, 0, 0);
            }
        }
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float factor;
    int direction = 1;

    public void PlayForward()
    {
        direction = 1;
        enabled = true;
    }

    public void PlayReverse()
    {
        direction = -1;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        factor = direction > 0 ? 0 : 1;
        OnUpdate(factor);
    }

    void Update()
    {
        // This is only a linear run that plays once: the delay, the Loop and PingPong styles and
        // the animation curve of NGUI's UITweener are not kept here.
        factor = Mathf.Clamp01(factor + direction * (duration > 0 ? Time.unscaledDeltaTime / duration : 1));
        OnUpdate(factor);
        if (factor == (direction > 0 ? 1 : 0))
        {
            enabled = false;
        }
    }

    protected abstract void OnUpdate(float f);
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    public float value = 1f;

    protected override void OnUpdate(float f)
    {
        value = Mathf.Lerp(from, to, f);
        UIWidget w = GetComponent<UIWidget>();
        if (w != null)
        {
            w.alpha = value;
        }
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float f)
    {
        transform.localScale = from + (to - from) * f;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float f)
    {
        transform.localPosition = from + (to - from) * f;
    }
}
