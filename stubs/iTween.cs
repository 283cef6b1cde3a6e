// Replacement for iTween, the third-party Unity tweening plug-in (on no registry), written from this game's calls.
// Each tween is a component on its object that moves, scales, shakes or fades it frame by frame, then sends oncomplete.
using UnityEngine;
using System.Collections;

/// <summary>
/// Each launch adds its own component, which waits out the delay, records start values on its first
/// running frame, then eases toward the target and sends oncomplete before removing itself.
/// </summary>
public class iTween : MonoBehaviour
{
    string method;
    Hashtable args;
    Vector3 from;
    Vector3 to;
    Quaternion fromRotation;
    float fromAlpha;
    float time;
    float delay;
    float elapsed;
    float lastRealtime;
    bool started;
    bool paused;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        // An odd trailing argument is silently dropped here, whereas iTween logs an error and
        // returns null.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "MoveTo", args); }
    public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, "MoveAdd", args); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, "ScaleTo", Hash("scale", scale, "time", time)); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "FadeTo", args); }
    public static void FadeTo(GameObject target, float alpha, float time) { Launch(target, "FadeTo", Hash("alpha", alpha, "time", time)); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, "ShakePosition", args); }
    public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, "ShakeRotation", args); }
    public static void Pause(GameObject target, string type) { SetPaused(target, type, true); }
    public static void Resume(GameObject target, string type) { SetPaused(target, type, false); }

    static void Launch(GameObject target, string method, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.method = method;
        tween.args = args;
        tween.time = Get(args, "time", 1f);
        tween.delay = Get(args, "delay", 0f);
        tween.lastRealtime = Time.realtimeSinceStartup;
    }

    static float Get(Hashtable args, string key, float value)
    {
        return args.Contains(key) ? System.Convert.ToSingle(args[key]) : value;
    }

    bool Flag(string key)
    {
        return args.Contains(key) && System.Convert.ToBoolean(args[key]);
    }

    // the type names the start of the method, as "MoveAdd" or "Move"
    static void SetPaused(GameObject target, string type, bool value)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            if (tween.method.StartsWith(type, System.StringComparison.OrdinalIgnoreCase))
            {
                tween.paused = value;
            }
        }
    }

    Vector3 position
    {
        get { return Flag("islocal") ? transform.localPosition : transform.position; }
        set
        {
            if (Flag("islocal"))
                transform.localPosition = value;
            else
                transform.position = value;
        }
    }

    void Update()
    {
        float delta = Flag("ignoretimescale") ? Time.realtimeSinceStartup - lastRealtime : Time.deltaTime;
        lastRealtime = Time.realtimeSinceStartup;
        if (paused)
            return;
        delay -= delta;
        if (delay > 0f)
            return;
        if (!started)
        {
            started = true;
            Begin();
        }
        elapsed += delta;
        float t = Mathf.Clamp01(elapsed / time);
        Apply(t);
        if (t >= 1f)
        {
            if (args.Contains("oncomplete"))
                gameObject.SendMessage((string)args["oncomplete"]);
            Destroy(this);
        }
    }

    void Begin()
    {
        from = position;
        fromRotation = transform.localRotation;
        switch (method)
        {
            case "MoveTo": to = (Vector3)args["position"]; break;
            case "MoveAdd": to = from + (Vector3)args["amount"]; break;
            case "ScaleTo": from = transform.localScale; to = (Vector3)args["scale"]; break;
            case "FadeTo": fromAlpha = renderer.material.color.a; break;
        }
    }

    void Apply(float t)
    {
        Vector3 shake = t < 1f && args.Contains("amount") ? Shake((Vector3)args["amount"]) * (1f - t) : Vector3.zero;
        switch (method)
        {
            case "MoveTo":
            case "MoveAdd": position = from + (to - from) * Ease(t); break;
            case "ScaleTo": transform.localScale = from + (to - from) * Ease(t); break;
            case "ShakePosition": position = from + shake; break;
            case "ShakeRotation": transform.localRotation = fromRotation * Quaternion.Euler(shake); break;
            case "FadeTo":
                Color color = renderer.material.color;
                color.a = fromAlpha + (Get(args, "alpha", 0f) - fromAlpha) * Ease(t);
                renderer.material.color = color;
                break;
        }
    }

    static Vector3 Shake(Vector3 amount)
    {
        return new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z));
    }

    float Ease(float t)
    {
        switch (args.Contains("easetype") ? (string)args["easetype"] : "easeOutExpo")
        {
            case "linear":
                return t;
            case "easeOutSine":
                return (float)System.Math.Sin(t * System.Math.PI / 2);
            case "easeOutBounce":
                return Bounce(t);
            // Only four curves exist in this stub, so any other easetype name falls back to
            // easeOutExpo, unlike iTween, which implements many more.
            default:
                return t >= 1f ? 1f : 1f - (float)System.Math.Pow(2, -10 * t);
        }
    }

    static float Bounce(float t)
    {
        if (t < 1f / 2.75f)
            return 7.5625f * t * t;
        if (t < 2f / 2.75f)
            return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
        if (t < 2.5f / 2.75f)
            return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
        return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
    }
}
