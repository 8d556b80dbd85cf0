// Stand-in for iTween (Pixelplacement's tweening library, asset store): the static calls the scripts use.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc, linear, spring,
        easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack,
        easeInElastic, easeOutElastic, easeInOutElastic, punch
    }

    enum Kind { Scale, Move, MoveBy, Punch, Fade, Value }

    Kind kind;
    Vector3 from, to;
    bool hasFrom, started, stopped;
    float time, delay, elapsed;
    EaseType easeType = EaseType.easeOutExpo;
    string onUpdate;
    object fromArg;

    public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, Kind.Scale, scale, time); }

    public static void ScaleFrom(GameObject target, Vector3 scale, float time)
    {
        iTween t = Launch(target, Kind.Scale, target.transform.localScale, time);
        t.SetFrom(scale);
        target.transform.localScale = scale;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) { Launch(target, Kind.Move, position, time); }
    public static void MoveBy(GameObject target, Vector3 amount, float time) { Launch(target, Kind.MoveBy, amount, time); }
    public static void PunchPosition(GameObject target, Vector3 amount, float time) { Launch(target, Kind.Punch, amount, time); }
    public static void FadeTo(GameObject target, float alpha, float time) { Launch(target, Kind.Fade, new Vector3(alpha, 0, 0), time); }

    public static void FadeFrom(GameObject target, float alpha, float time)
    {
        iTween t = Launch(target, Kind.Fade, new Vector3(GetAlpha(target), 0, 0), time);
        t.SetFrom(new Vector3(alpha, 0, 0));
        SetAlpha(target, alpha);
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Hashtable a = new Hashtable();
        foreach (DictionaryEntry e in args)
        {
            a[e.Key.ToString().ToLowerInvariant()] = e.Value;
        }
        iTween t = Launch(target, Kind.Value, ToVector(a["to"]), a["time"] == null ? 1f : Convert.ToSingle(a["time"]));
        t.fromArg = a["from"];
        t.SetFrom(ToVector(a["from"]));
        t.onUpdate = a["onupdate"] as string;
        if (a["delay"] != null)
        {
            t.delay = Convert.ToSingle(a["delay"]);
        }
        object ease = a["easetype"];
        if (ease is string s)
        {
            t.easeType = (EaseType)Enum.Parse(typeof(EaseType), s, true);
        }
        else if (ease != null)
        {
            t.easeType = (EaseType)ease;
        }
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>())
        {
            t.Halt();
        }
    }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        // A trailing key with no value is silently dropped here, whereas iTween's Hash logs an
        // error for an odd argument count and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            h[args[i]] = args[i + 1];
        }
        return h;
    }

    static iTween Launch(GameObject target, Kind kind, Vector3 to, float time)
    {
        if (kind != Kind.Value)
        {
            foreach (iTween old in target.GetComponents<iTween>())
            {
                if (old.kind == kind)
                {
                    old.Halt();
                }
            }
        }
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.to = to;
        t.time = time;
        return t;
    }

    void SetFrom(Vector3 value)
    {
        from = value;
        hasFrom = true;
    }

    void Halt()
    {
        stopped = true;
        Destroy(this);
    }

    void Update()
    {
        if (stopped)
        {
            return;
        }
        float dt = Time.deltaTime;
        if (delay > 0)
        {
            delay -= dt;
            if (delay > 0)
            {
                return;
            }
            dt = -delay;
        }
        if (!started)
        {
            started = true;
            Begin();
        }
        elapsed += dt;
        bool done = time <= 0 || elapsed >= time;
        Apply(done ? 1f : Ease(easeType, elapsed / time), done);
        if (done)
        {
            Halt();
        }
    }

    void Begin()
    {
        if (kind == Kind.Scale && !hasFrom)
        {
            from = transform.localScale;
        }
        else if (kind == Kind.Move || kind == Kind.Punch)
        {
            from = transform.position;
        }
        else if (kind == Kind.MoveBy)
        {
            from = transform.position;
            to = from + to;
        }
        else if (kind == Kind.Fade && !hasFrom)
        {
            from = new Vector3(GetAlpha(gameObject), 0, 0);
        }
    }

    void Apply(float e, bool done)
    {
        Vector3 v = done ? to : from + (to - from) * e;
        switch (kind)
        {
            case Kind.Scale:
                transform.localScale = v;
                break;
            case Kind.Move:
            case Kind.MoveBy:
                transform.position = v;
                break;
            case Kind.Punch:
                float p = Mathf.Clamp01(elapsed / time);
                transform.position = done ? from : from + to * (Mathf.Sin(p * Mathf.PI * 6f) * (1f - p));
                break;
            case Kind.Fade:
                SetAlpha(gameObject, v.x);
                break;
            case Kind.Value:
                if (!string.IsNullOrEmpty(onUpdate))
                {
                    gameObject.SendMessage(onUpdate, FromVector(v));
                }
                break;
        }
    }

    object FromVector(Vector3 v)
    {
        if (fromArg is int)
        {
            return Mathf.RoundToInt(v.x);
        }
        if (fromArg is Vector3)
        {
            return v;
        }
        if (fromArg is Vector2)
        {
            return (Vector2)v;
        }
        return v.x;
    }

    static Vector3 ToVector(object o)
    {
        if (o is Vector3 v3)
        {
            return v3;
        }
        if (o is Vector2 v2)
        {
            return v2;
        }
        return new Vector3(o == null ? 0f : Convert.ToSingle(o), 0, 0);
    }

    static float Curve(string n, float t)
    {
        if (n.EndsWith("Quad")) return t * t;
        if (n.EndsWith("Cubic")) return t * t * t;
        if (n.EndsWith("Quart")) return t * t * t * t;
        if (n.EndsWith("Quint")) return t * t * t * t * t;
        if (n.EndsWith("Sine")) return 1f - Mathf.Cos(t * Mathf.PI / 2f);
        if (n.EndsWith("Expo")) return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
        if (n.EndsWith("Circ")) return 1f - Mathf.Sqrt(1f - t * t);
        if (n.EndsWith("Back")) return t * t * (2.70158f * t - 1.70158f);
        // Bounce, Elastic, spring and punch all fall through to a straight line here, unlike
        // iTween, which gives each of them its own curve.
        return t;
    }

    static float Ease(EaseType type, float t)
    {
        string n = type.ToString();
        if (n.StartsWith("easeInOut")) return t < 0.5f ? Curve(n, 2f * t) / 2f : 1f - Curve(n, 2f - 2f * t) / 2f;
        if (n.StartsWith("easeOut")) return 1f - Curve(n, 1f - t);
        if (n.StartsWith("easeIn")) return Curve(n, t);
        return t;
    }

    static float GetAlpha(GameObject go)
    {
        Renderer r = go.GetComponent<Renderer>();
        if (r)
        {
            return r.material.color.a;
        }
        Image i = go.GetComponent<Image>();
        return i ? i.color.a : 1f;
    }

    /// <summary>
    /// Only this object's own Renderer material or UI Image is faded here, whereas iTween's fades
    /// also reach child objects unless told otherwise.
    /// </summary>
    static void SetAlpha(GameObject go, float a)
    {
        Renderer r = go.GetComponent<Renderer>();
        if (r)
        {
            Color c = r.material.color;
            c.a = a;
            r.material.color = c;
        }
        Image i = go.GetComponent<Image>();
        if (i)
        {
            Color c = i.color;
            c.a = a;
            i.color = c;
        }
    }
}
