// Stand-in for iTween: one tween per component on the tweened GameObject, set up from a Hashtable of named arguments.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only these four ease types exist in this stub, out of iTween's much longer list; a name
    /// outside them falls back to easeOutExpo in Setup.
    /// </summary>
    public enum EaseType { linear, easeOutExpo, spring, easeInOutElastic }
    public enum LoopType { none, loop, pingPong }

    static readonly List<iTween> running = new List<iTween>();

    /// <summary>The tween's kind: "move", "scale", "rotate" or "value".</summary>
    public string type;
    Hashtable args;
    float time, delayLeft, elapsed;
    EaseType easeType;
    LoopType loopType;
    bool started, stopped, backwards, isLocal;
    object from, to, value;            // value tweens
    Vector3 fromVector, toVector;      // move, scale and rotate
    Vector3[] path;                    // move along a path

    /// <summary>Pairs of name and value into a Hashtable of arguments.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return table;
        }
        for (int i = 0; i < args.Length - 1; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Moves to "position" (or "x"/"y"/"z"), or along "path", in world or ("islocal") local space.</summary>
    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, "move");
    /// <summary>Scales to "scale" (or "x"/"y"/"z").</summary>
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, "scale");
    /// <summary>Rotates to the Euler angles "rotation" (or "x"/"y"/"z") along the shorter way round.</summary>
    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, args, "rotate");
    /// <summary>Tweens "from" to "to" (float, Vector2, Vector3 or Color), passing each value to "onupdate".</summary>
    public static void ValueTo(GameObject target, Hashtable args) => Launch(target, args, "value");

    /// <summary>Stops every running tween.</summary>
    public static void Stop()
    {
        foreach (var tween in running.ToArray())
            if (tween != null) tween.Dispose();
    }

    /// <summary>Stops the tweens on <paramref name="target"/>.</summary>
    public static void Stop(GameObject target)
    {
        foreach (var tween in running.ToArray())
            if (tween != null && tween.gameObject == target) tween.Dispose();
    }

    static void Launch(GameObject target, Hashtable args, string type)
    {
        if (target == null) return;
        args = Clean(args);
        running.RemoveAll(t => t == null);
        // A new move, scale or rotate replaces one of the same kind still running on the object.
        if (type != "value")
            foreach (var other in target.GetComponents<iTween>())
                if (other.type == type && !other.stopped) other.Dispose();
        var tween = target.AddComponent<iTween>();
        tween.Setup(type, args);
    }

    /// <summary>Lower-case keys, and numbers as floats.</summary>
    static Hashtable Clean(Hashtable args)
    {
        var clean = new Hashtable(args.Count);
        foreach (DictionaryEntry e in args)
        {
            object v = e.Value;
            if (v is int || v is double || v is long) v = Convert.ToSingle(v);
            clean[e.Key.ToString().ToLowerInvariant()] = v;
        }
        return clean;
    }

    void Setup(string type, Hashtable args)
    {
        this.type = type;
        this.args = args;
        running.Add(this);
        // Only "time" sets the length here; a "speed" argument, which iTween turns into a time
        // from the distance to cover, is ignored, so such a tween runs for the default one second.
        time = args["time"] is float t ? t : 1f;
        delayLeft = args["delay"] is float d ? d : 0f;
        isLocal = args["islocal"] is bool l && l;
        easeType = args["easetype"] is EaseType e ? e
            : args["easetype"] is string s && Enum.IsDefined(typeof(EaseType), s) ? (EaseType)Enum.Parse(typeof(EaseType), s)
            : EaseType.easeOutExpo;
        loopType = args["looptype"] is LoopType lt ? lt
            : args["looptype"] is string ls && Enum.IsDefined(typeof(LoopType), ls) ? (LoopType)Enum.Parse(typeof(LoopType), ls)
            : LoopType.none;
    }

    void Update()
    {
        if (stopped || args == null) return;
        if (delayLeft > 0f)
        {
            delayLeft -= Time.deltaTime;
            if (delayLeft > 0f) return;
        }
        if (!started)
        {
            started = true;
            Begin();
            Callback("onstart");
        }
        elapsed += Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Apply(Ease(easeType, backwards ? 1f - t : t));
        Callback("onupdate");
        if (t < 1f || stopped) return;

        if (loopType == LoopType.none) Dispose();
        else
        {
            elapsed = 0f;
            if (loopType == LoopType.pingPong) backwards = !backwards;
        }
        Callback("oncomplete");
    }

    /// <summary>Reads the start values when the tween begins (after any delay).</summary>
    void Begin()
    {
        Transform tr = transform;
        switch (type)
        {
            case "move":
                fromVector = isLocal ? tr.localPosition : tr.position;
                toVector = WithAxes(args["position"] is Transform p ? (isLocal ? p.localPosition : p.position)
                    : args["position"] is Vector3 v ? v : fromVector);
                var points = args["path"] is Vector3[] vs ? vs
                    : args["path"] is Transform[] ts ? Array.ConvertAll(ts, x => isLocal ? x.localPosition : x.position) : null;
                if (points != null && points.Length > 0)
                {
                    var list = new List<Vector3>(points);
                    bool moveToPath = !(args["movetopath"] is bool m) || m;
                    if (moveToPath && fromVector != points[0]) list.Insert(0, fromVector);
                    path = list.ToArray();
                }
                break;
            case "scale":
                fromVector = tr.localScale;
                toVector = WithAxes(args["scale"] is Transform s ? s.localScale : args["scale"] is Vector3 sv ? sv : fromVector);
                break;
            case "rotate":
                fromVector = isLocal ? tr.localEulerAngles : tr.eulerAngles;
                toVector = WithAxes(args["rotation"] is Transform r ? (isLocal ? r.localEulerAngles : r.eulerAngles)
                    : args["rotation"] is Vector3 rv ? rv : fromVector);
                // Each angle goes the shorter way round, e.g. 350 to 10 turns +20.
                for (int i = 0; i < 3; i++)
                {
                    float diff = toVector[i] - fromVector[i];
                    diff -= 360f * Mathf.Floor((diff + 180f) / 360f);
                    if (Mathf.Approximately(diff, -180f) && toVector[i] > fromVector[i]) diff = 180f;
                    toVector[i] = fromVector[i] + diff;
                }
                break;
            case "value":
                from = args["from"];
                to = args["to"];
                break;
        }
    }

    Vector3 WithAxes(Vector3 v)
    {
        if (args["x"] is float x) v.x = x;
        if (args["y"] is float y) v.y = y;
        if (args["z"] is float z) v.z = z;
        return v;
    }

    void Apply(float e)
    {
        Transform tr = transform;
        switch (type)
        {
            case "move":
                Vector3 pos = path != null ? PointOnPath(e) : Vector3.LerpUnclamped(fromVector, toVector, e);
                if (args["orienttopath"] is bool orient && orient)
                {
                    float ahead = args["lookahead"] is float la ? la : 0.05f;
                    Vector3 next = path != null ? PointOnPath(Mathf.Min(e + ahead, 1f)) : toVector;
                    if (next != pos) tr.rotation = Quaternion.LookRotation((next - pos).normalized, Vector3.up);
                }
                if (isLocal) tr.localPosition = pos; else tr.position = pos;
                break;
            case "scale":
                tr.localScale = Vector3.LerpUnclamped(fromVector, toVector, e);
                break;
            case "rotate":
                Vector3 euler = Vector3.LerpUnclamped(fromVector, toVector, e);
                if (isLocal) tr.localEulerAngles = euler; else tr.eulerAngles = euler;
                break;
            case "value":
                // A pair of Rects, which iTween's ValueTo also tweens, gives null here, and the
                // onupdate receiver is then called with no argument.
                value = from is float f0 && to is float f1 ? f0 + (f1 - f0) * e
                    : from is Vector2 a2 && to is Vector2 b2 ? a2 + (b2 - a2) * e
                    : from is Vector3 a3 && to is Vector3 b3 ? Vector3.LerpUnclamped(a3, b3, e)
                    : from is Color c0 && to is Color c1 ? Color.LerpUnclamped(c0, c1, e)
                    : null;
                break;
        }
    }

    /// <summary>The point at fraction <paramref name="t"/> of a Catmull-Rom curve through the path, one equal share of time per leg.</summary>
    Vector3 PointOnPath(float t)
    {
        int legs = path.Length - 1;
        if (legs < 1) return path[0];
        t = Mathf.Clamp01(t) * legs;
        int i = Mathf.Min((int)t, legs - 1);
        float u = t - i;
        Vector3 p1 = path[i], p2 = path[i + 1];
        Vector3 p0 = i > 0 ? path[i - 1] : 2f * p1 - p2;
        Vector3 p3 = i + 2 <= legs ? path[i + 2] : 2f * p2 - p1;
        return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u)
                       + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
    }

    /// <summary>Calls the method named by args[name] on args[name+"target"] (default: this object)
    /// with args[name+"params"]; a value tween's onupdate gets the current value.</summary>
    void Callback(string name)
    {
        if (!(args[name] is string method) || method.Length == 0) return;
        var target = args[name + "target"] as GameObject ?? gameObject;
        if (target == null) return;
        object parameter = args.ContainsKey(name + "params") ? args[name + "params"]
            : name == "onupdate" && type == "value" ? value : null;
        if (parameter != null) target.SendMessage(method, parameter, SendMessageOptions.DontRequireReceiver);
        else target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
    }

    void Dispose()
    {
        stopped = true;
        running.Remove(this);
        Destroy(this);
    }

    void OnDestroy() => running.Remove(this);

    static float Ease(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.easeOutExpo:
                // Unlike iTween's formula, which ends near 0.999, this curve snaps to exactly 1
                // when the tween ends.
                return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            // This spring curve is the stub's own damped cosine, not iTween's sine-based spring,
            // so its overshoot and settling differ from the library's.
            case EaseType.spring:
                // Overshoots and settles: a damped wave that ends exactly at 1.
                return t >= 1f ? 1f : 1f - Mathf.Cos(4.5f * Mathf.PI * t) * Mathf.Exp(-6f * t);
            case EaseType.easeInOutElastic:
                if (t <= 0f || t >= 1f) return Mathf.Clamp01(t);
                float c = 2f * Mathf.PI / 4.5f;
                return t < 0.5f
                    ? -(Mathf.Pow(2f, 20f * t - 10f) * Mathf.Sin((20f * t - 11.125f) * c)) / 2f
                    : Mathf.Pow(2f, -20f * t + 10f) * Mathf.Sin((20f * t - 11.125f) * c) / 2f + 1f;
            default:
                return t;
        }
    }
}
