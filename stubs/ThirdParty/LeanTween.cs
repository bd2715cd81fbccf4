// Stand-in for the LeanTween asset: tweens advanced each frame by UnityEngine.Host.OnFrame
// (scaled time, or unscaled after setIgnoreTimeScale(true)); a tween on a destroyed object is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { easeOutQuad }

public class LTDescr
{
    static int lastId;
    public int id { get; private set; }
    internal GameObject target;
    internal float time, passed;
    internal bool unscaled, easeOutQuad;
    internal Action<float> apply;
    internal Action onComplete;
    internal Action<float> onUpdateFloat;
    internal Action<Vector2> onUpdateVector2;

    internal LTDescr()
    {
        id = ++lastId;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        onUpdateFloat = onUpdate;
        return this;
    }

    public LTDescr setOnUpdate(Action<Vector2> onUpdate)
    {
        onUpdateVector2 = onUpdate;
        return this;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        easeOutQuad = easeType == LeanTweenType.easeOutQuad;
        return this;
    }

    public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
    {
        unscaled = useUnScaledTime;
        return this;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, float time, Action<LTDescr, float> apply)
    {
        // Re-subscribing keeps exactly one handler, also if the host dropped it.
        Host.OnFrame -= Step;
        Host.OnFrame += Step;
        LTDescr d = new LTDescr { target = target, time = time };
        d.apply = r => apply(d, r);
        tweens.Add(d);
        return d;
    }

    static void Step()
    {
        // The tweens here advance from Host.OnFrame, which runs after LateUpdate. LeanTween itself
        // advances its tweens in the Update of its own LeanTween component, so here a tween's new
        // value is first seen in the following frame's Update.
        foreach (LTDescr d in tweens.ToArray())
        {
            if (!tweens.Contains(d))
            {
                continue;
            }
            if (d.target == null)
            {
                tweens.Remove(d);
                continue;
            }
            d.passed += d.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            float r = d.time > 0 ? Mathf.Min(1f, d.passed / d.time) : 1f;
            d.apply(d.easeOutQuad ? r * (2 - r) : r);
            if (r >= 1f)
            {
                tweens.Remove(d);
                if (d.onComplete != null)
                {
                    d.onComplete();
                }
            }
        }
    }

    static Color Lerp(Color a, Color b, float t)
    {
        return new Color(Mathf.Lerp(a.r, b.r, t), Mathf.Lerp(a.g, b.g, t), Mathf.Lerp(a.b, b.b, t), Mathf.Lerp(a.a, b.a, t));
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Add(gameObject, time, (d, r) =>
        {
            if (d.onUpdateFloat != null)
            {
                d.onUpdateFloat(Mathf.Lerp(from, to, r));
            }
        });
    }

    public static LTDescr value(GameObject gameObject, Vector2 from, Vector2 to, float time)
    {
        return Add(gameObject, time, (d, r) =>
        {
            if (d.onUpdateVector2 != null)
            {
                d.onUpdateVector2(from + (to - from) * r);
            }
        });
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 from = t.position;
        return Add(gameObject, time, (d, r) => t.position = from + (to - from) * r);
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        float from = t.position.x;
        return Add(gameObject, time, (d, r) => t.position = new Vector3(Mathf.Lerp(from, to, r), t.position.y, t.position.z));
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        float from = t.position.y;
        return Add(gameObject, time, (d, r) => t.position = new Vector3(t.position.x, Mathf.Lerp(from, to, r), t.position.z));
    }

    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 from = t.eulerAngles;
        return Add(gameObject, time, (d, r) => t.eulerAngles = from + (to - from) * r);
    }

    // Colours the object's SpriteRenderer, UI Graphic or NGUI widget, whichever it has.
    public static LTDescr color(GameObject gameObject, Color to, float time)
    {
        SpriteRenderer s = gameObject.GetComponent<SpriteRenderer>();
        Graphic g = gameObject.GetComponent<Graphic>();
        UIWidget w = gameObject.GetComponent<UIWidget>();
        Color from = s != null ? s.color : g != null ? g.color : w != null ? w.color : Color.white;
        return Add(gameObject, time, (d, r) =>
        {
            Color c = Lerp(from, to, r);
            if (s != null) s.color = c;
            if (g != null) g.color = c;
            if (w != null) w.color = c;
        });
    }

    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        Graphic g = rectTrans.GetComponent<Graphic>();
        float from = g != null ? g.color.a : 1f;
        return Add(rectTrans.gameObject, time, (d, r) =>
        {
            if (g != null)
            {
                Color c = g.color;
                c.a = Mathf.Lerp(from, to, r);
                g.color = c;
            }
        });
    }

    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(d => d.target == gameObject);
    }

    public static void cancel(int uniqueId)
    {
        tweens.RemoveAll(d => d.id == uniqueId);
    }

    public static void cancelAll()
    {
        tweens.Clear();
    }
}
