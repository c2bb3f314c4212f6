// Stand-in for the iTween animation library: tweens run for real on the engine's frame clock and call their callbacks.
// Each tween is an iTween script added to the target. It waits "delay" seconds, sends "onstart", then moves the value
// over "time" seconds (or at "speed" units per second for moves) along the ease curve, sending "onupdate" each frame
// (ValueTo passes the current value) and "oncomplete" at the end of each run; loops follow "looptype".
// Keys are read without regard to case. Colour tweens set renderer.material.color (children too unless includechildren is false).
// A new tween of the same kind on an object stops the running one, as in iTween.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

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
    public enum LoopType { none, loop, pingPong }
    enum Kind { Move, Scale, Rotate, RotateAdd, Color, Value }

    public string id = "";
    public string type = "";
    public string method = "";
    public string _name = "";
    public float time = 1f;
    public float delay;
    public EaseType easeType = EaseType.easeOutExpo;
    public LoopType loopType = LoopType.none;
    public bool isRunning;
    public bool isPaused;

    Hashtable args;
    Kind kind;
    bool isLocal;
    bool started;
    bool finished;
    bool reverse;
    float delayLeft;
    float runningTime;
    Vector3 from3, to3, last3;
    Vector3[] pathPoints;
    Color fromColor, toColor;
    Rect fromRect, toRect;
    object valueFrom, valueTo;
    Renderer[] renderers = new Renderer[0];

    // ---- Building the argument table ----

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        // An odd count logs an error and gives an empty table in this stub, while iTween's Hash
        // returns null instead.
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween.Hash: an odd number of arguments");
            return table;
        }
        for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    // ---- Tween starters ----

    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, "to"); }
    public static void MoveFrom(GameObject target, Vector3 position, float time) { MoveFrom(target, Hash("position", position, "time", time)); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, "from"); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, "to"); }
    public static void ScaleFrom(GameObject target, Vector3 scale, float time) { ScaleFrom(target, Hash("scale", scale, "time", time)); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, "from"); }
    public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, "to"); }
    public static void RotateAdd(GameObject target, Vector3 amount, float time) { RotateAdd(target, Hash("amount", amount, "time", time)); }
    public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateAdd, "add"); }
    public static void ColorTo(GameObject target, Color color, float time) { ColorTo(target, Hash("color", color, "time", time)); }
    public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Color, "to"); }
    public static void ColorFrom(GameObject target, Color color, float time) { ColorFrom(target, Hash("color", color, "time", time)); }
    public static void ColorFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Color, "from"); }
    public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, FadeArgs(args), Kind.Color, "to"); }
    public static void FadeFrom(GameObject target, float alpha, float time) { FadeFrom(target, Hash("alpha", alpha, "time", time)); }
    public static void FadeFrom(GameObject target, Hashtable args) { Launch(target, FadeArgs(args), Kind.Color, "from"); }
    /// <summary>
    /// In this stub ValueTo starts even without "from", "to" or "onupdate", and a missing end
    /// tweens as 0. iTween logs an error and starts nothing in that case.
    /// </summary>
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value, "to"); }

    // Called every frame by the caller: moves the alpha part of the way to the goal, as iTween's FadeUpdate does.
    public static void FadeUpdate(GameObject target, float alpha, float time)
    {
        if (target == null) return;
        float step = time > 0f ? Mathf.Clamp01(Time.deltaTime / time) : 1f;
        foreach (Renderer r in RenderersOf(target, true))
        {
            Color c = r.material.color;
            c.a = Mathf.Lerp(c.a, alpha, step);
            r.material.color = c;
        }
    }

    // ---- Control ----

    public static void Stop() { foreach (iTween t in All()) t.Dispose(); }
    public static void Stop(GameObject target) { Stop(target, false); }
    public static void Stop(GameObject target, bool includechildren) { foreach (iTween t in On(target, includechildren)) t.Dispose(); }
    public static void StopByName(string name) { foreach (iTween t in All()) if (t._name == name) t.Dispose(); }
    public static void Pause() { foreach (iTween t in All()) t.isPaused = true; }
    public static void Pause(GameObject target) { Pause(target, false); }
    public static void Pause(GameObject target, bool includechildren) { foreach (iTween t in On(target, includechildren)) t.isPaused = true; }
    public static void Resume() { foreach (iTween t in All()) t.isPaused = false; }
    public static void Resume(GameObject target) { Resume(target, false); }
    public static void Resume(GameObject target, bool includechildren) { foreach (iTween t in On(target, includechildren)) t.isPaused = false; }
    public static int Count(GameObject target) { return On(target, false).Count; }

    static List<iTween> All()
    {
        List<iTween> list = new List<iTween>();
        foreach (UnityEngine.Object o in FindObjectsOfType(typeof(iTween))) list.Add((iTween)o);
        return list;
    }

    static List<iTween> On(GameObject target, bool includechildren)
    {
        List<iTween> list = new List<iTween>();
        if (target == null) return list;
        list.AddRange(includechildren ? target.GetComponentsInChildren<iTween>(true) : target.GetComponents<iTween>());
        list.RemoveAll(t => t.finished);
        return list;
    }

    void Dispose()
    {
        finished = true;
        isRunning = false;
        Destroy(this);
    }

    // ---- Setting up ----

    static Hashtable FadeArgs(Hashtable args)
    {
        Hashtable copy = Clean(args);
        if (copy.ContainsKey("amount") && !copy.ContainsKey("alpha")) copy["alpha"] = copy["amount"];
        return copy;
    }

    static Hashtable Clean(Hashtable args)
    {
        Hashtable copy = new Hashtable();
        if (args == null) return copy;
        foreach (DictionaryEntry e in args) copy[e.Key.ToString().ToLowerInvariant()] = e.Value;
        return copy;
    }

    static void Launch(GameObject target, Hashtable args, Kind kind, string method)
    {
        if (target == null) return;
        Hashtable a = Clean(args);
        iTween tween = target.AddComponent<iTween>();
        tween.Setup(a, kind, method);
    }

    void Setup(Hashtable a, Kind k, string m)
    {
        args = a;
        kind = k;
        method = m;
        type = k.ToString().ToLowerInvariant();
        id = Guid.NewGuid().ToString();
        _name = a.ContainsKey("name") ? a["name"].ToString() : "";
        isLocal = Bool("islocal", false);
        time = Float("time", 1f);
        delay = Float("delay", 0f);
        delayLeft = delay;
        easeType = EnumArg("easetype", EaseType.easeOutExpo);
        loopType = EnumArg("looptype", LoopType.none);
        if (m == "from") PrepareFrom();
    }

    // A "from" tween puts the target at the given value at once and goes back to where it was.
    void PrepareFrom()
    {
        switch (kind)
        {
            case Kind.Move:
                {
                    Vector3 here = Position;
                    Vector3 there = TargetVector("position", here);
                    Position = there;
                    args["position"] = here;
                    args.Remove("x"); args.Remove("y"); args.Remove("z");
                    break;
                }
            case Kind.Scale:
                {
                    Vector3 here = transform.localScale;
                    transform.localScale = TargetVector("scale", here);
                    args["scale"] = here;
                    args.Remove("x"); args.Remove("y"); args.Remove("z");
                    break;
                }
            case Kind.Color:
                {
                    renderers = RenderersOf(gameObject, Bool("includechildren", true));
                    Color here = renderers.Length > 0 ? renderers[0].material.color : Color.white;
                    SetColors(TargetColor(here));
                    args["color"] = here;
                    args.Remove("r"); args.Remove("g"); args.Remove("b"); args.Remove("a"); args.Remove("alpha");
                    break;
                }
        }
    }

    void TweenStart()
    {
        started = true;
        isRunning = true;
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other != this && other.kind == kind && kind != Kind.Value && other.started && !other.finished) other.Dispose();
        }
        switch (kind)
        {
            case Kind.Move:
                from3 = Position;
                if (args.ContainsKey("path")) SetupPath();
                else to3 = TargetVector("position", from3);
                // In this stub a speed counts only when no time is given. In iTween a given speed
                // replaces the time.
                if (args.ContainsKey("speed") && !args.ContainsKey("time"))
                {
                    float speed = Float("speed", 1f);
                    time = speed > 0f ? PathLength() / speed : 0f;
                }
                break;
            case Kind.Scale:
                from3 = transform.localScale;
                to3 = TargetVector("scale", from3);
                break;
            case Kind.Rotate:
                from3 = isLocal ? transform.localEulerAngles : transform.eulerAngles;
                Vector3 goal = TargetVector("rotation", from3);
                to3 = new Vector3(from3.x + Mathf.DeltaAngle(from3.x, goal.x), from3.y + Mathf.DeltaAngle(from3.y, goal.y), from3.z + Mathf.DeltaAngle(from3.z, goal.z));
                break;
            case Kind.RotateAdd:
                from3 = Vector3.zero;
                to3 = TargetVector("amount", Vector3.zero);
                last3 = Vector3.zero;
                break;
            case Kind.Color:
                renderers = RenderersOf(gameObject, Bool("includechildren", true));
                // In this stub all renderers start from the first renderer's colour. iTween gives
                // each child its own tween, which starts from that child's own colour.
                fromColor = renderers.Length > 0 ? renderers[0].material.color : Color.white;
                toColor = TargetColor(fromColor);
                break;
            case Kind.Value:
                valueFrom = args["from"];
                valueTo = args["to"];
                break;
        }
        Callback("onstart", args.ContainsKey("onstartparams") ? args["onstartparams"] : null);
    }

    void SetupPath()
    {
        List<Vector3> nodes = new List<Vector3>();
        object path = args["path"];
        if (path is Vector3[]) nodes.AddRange((Vector3[])path);
        else if (path is Transform[]) foreach (Transform t in (Transform[])path) nodes.Add(isLocal ? t.localPosition : t.position);
        if (Bool("movetopath", true) || nodes.Count == 0) nodes.Insert(0, from3);
        if (nodes.Count == 1) nodes.Add(nodes[0]);
        Vector3[] pts = new Vector3[nodes.Count + 2];
        nodes.CopyTo(pts, 1);
        pts[0] = nodes[0] + (nodes[0] - nodes[1]);
        pts[pts.Length - 1] = nodes[nodes.Count - 1] + (nodes[nodes.Count - 1] - nodes[nodes.Count - 2]);
        pathPoints = pts;
        to3 = nodes[nodes.Count - 1];
    }

    float PathLength()
    {
        if (pathPoints == null) return Vector3.Distance(from3, to3);
        float length = 0f;
        Vector3 prev = PathPoint(0f);
        for (int i = 1; i <= 40; i++)
        {
            Vector3 p = PathPoint(i / 40f);
            length += Vector3.Distance(prev, p);
            prev = p;
        }
        return length;
    }

    // A point on the Catmull-Rom curve through the path nodes, t from 0 to 1.
    Vector3 PathPoint(float t)
    {
        int sections = pathPoints.Length - 3;
        int cur = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
        if (cur < 0) cur = 0;
        float u = t * sections - cur;
        Vector3 a = pathPoints[cur], b = pathPoints[cur + 1], c = pathPoints[cur + 2], d = pathPoints[cur + 3];
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }

    // ---- Running ----

    void Update()
    {
        if (finished) return;
        if (!started)
        {
            if (delayLeft > 0f)
            {
                delayLeft -= Time.deltaTime;
                if (delayLeft > 0f) return;
            }
            TweenStart();
            if (finished) return;
        }
        if (isPaused) return;
        runningTime += Time.deltaTime;
        float p = time > 0f ? Mathf.Clamp01(runningTime / time) : 1f;
        Apply(Ease(easeType, reverse ? 1f - p : p));
        if (finished) return;
        if (p < 1f) return;
        Callback("oncomplete", args.ContainsKey("oncompleteparams") ? args["oncompleteparams"] : null);
        if (finished) return;
        switch (loopType)
        {
            case LoopType.none: Dispose(); break;
            case LoopType.loop: runningTime = 0f; if (kind == Kind.RotateAdd) last3 = Vector3.zero; break;
            case LoopType.pingPong: runningTime = 0f; reverse = !reverse; break;
        }
    }

    void Apply(float e)
    {
        switch (kind)
        {
            case Kind.Move:
                Position = pathPoints != null ? PathPoint(e) : from3 + (to3 - from3) * e;
                break;
            case Kind.Scale:
                transform.localScale = from3 + (to3 - from3) * e;
                break;
            case Kind.Rotate:
                if (isLocal) transform.localEulerAngles = from3 + (to3 - from3) * e;
                else transform.eulerAngles = from3 + (to3 - from3) * e;
                break;
            case Kind.RotateAdd:
                {
                    Vector3 now = to3 * e;
                    transform.Rotate(now - last3, isLocal || !args.ContainsKey("space") ? Space.Self : (Space)args["space"]);
                    last3 = now;
                    break;
                }
            case Kind.Color:
                SetColors(fromColor + (toColor - fromColor) * e);
                break;
            case Kind.Value:
                Callback("onupdate", CurrentValue(e));
                return;
        }
        Callback("onupdate", args.ContainsKey("onupdateparams") ? args["onupdateparams"] : null);
    }

    object CurrentValue(float e)
    {
        if (valueFrom is Vector3) return (Vector3)valueFrom + ((Vector3)valueTo - (Vector3)valueFrom) * e;
        if (valueFrom is Vector2) return (Vector2)valueFrom + ((Vector2)valueTo - (Vector2)valueFrom) * e;
        if (valueFrom is Color) return (Color)valueFrom + ((Color)valueTo - (Color)valueFrom) * e;
        if (valueFrom is Rect)
        {
            Rect a = (Rect)valueFrom, b = (Rect)valueTo;
            return new Rect(a.x + (b.x - a.x) * e, a.y + (b.y - a.y) * e, a.width + (b.width - a.width) * e, a.height + (b.height - a.height) * e);
        }
        float f0 = ToFloat(valueFrom, 0f), f1 = ToFloat(valueTo, 0f);
        return f0 + (f1 - f0) * e;
    }

    void Callback(string key, object param)
    {
        if (!args.ContainsKey(key) || args[key] == null) return;
        object handler = args[key];
        Action<object> action = handler as Action<object>;
        if (action != null)
        {
            action(param);
            return;
        }
        GameObject receiver = args[key + "target"] as GameObject;
        if (receiver == null) receiver = gameObject;
        if (receiver == null) return;
        if (param != null) receiver.SendMessage(handler.ToString(), param, SendMessageOptions.DontRequireReceiver);
        else receiver.SendMessage(handler.ToString(), SendMessageOptions.DontRequireReceiver);
    }

    // ---- Helpers ----

    Vector3 Position
    {
        get { return isLocal ? transform.localPosition : transform.position; }
        set { if (isLocal) transform.localPosition = value; else transform.position = value; }
    }

    Vector3 TargetVector(string key, Vector3 start)
    {
        Vector3 v = start;
        if (args.ContainsKey(key))
        {
            object o = args[key];
            if (o is Vector3) v = (Vector3)o;
            else if (o is Vector2) v = (Vector2)o;
            else if (o is Transform) v = key == "scale" ? ((Transform)o).localScale : key == "rotation" ? ((Transform)o).eulerAngles : isLocal ? ((Transform)o).localPosition : ((Transform)o).position;
        }
        if (kind == Kind.RotateAdd)
        {
            v.x += Float("x", 0f);
            v.y += Float("y", 0f);
            v.z += Float("z", 0f);
            return v;
        }
        if (args.ContainsKey("x")) v.x = Float("x", v.x);
        if (args.ContainsKey("y")) v.y = Float("y", v.y);
        if (args.ContainsKey("z")) v.z = Float("z", v.z);
        return v;
    }

    Color TargetColor(Color start)
    {
        Color c = args.ContainsKey("color") && args["color"] is Color ? (Color)args["color"] : start;
        if (args.ContainsKey("r")) c.r = Float("r", c.r);
        if (args.ContainsKey("g")) c.g = Float("g", c.g);
        if (args.ContainsKey("b")) c.b = Float("b", c.b);
        if (args.ContainsKey("a")) c.a = Float("a", c.a);
        if (args.ContainsKey("alpha")) c.a = Float("alpha", c.a);
        return c;
    }

    void SetColors(Color c)
    {
        // Only each renderer's main material gets the colour in this stub. iTween sets every
        // material of the renderer.
        foreach (Renderer r in renderers) if (r != null) r.material.color = c;
    }

    static Renderer[] RenderersOf(GameObject go, bool includechildren)
    {
        if (includechildren) return go.GetComponentsInChildren<Renderer>(true);
        Renderer r = go.GetComponent<Renderer>();
        return r != null ? new Renderer[] { r } : new Renderer[0];
    }

    float Float(string key, float fallback) { return args.ContainsKey(key) ? ToFloat(args[key], fallback) : fallback; }

    static float ToFloat(object o, float fallback)
    {
        if (o is float) return (float)o;
        if (o is int) return (int)o;
        if (o is double) return (float)(double)o;
        if (o is long) return (long)o;
        return fallback;
    }

    bool Bool(string key, bool fallback) { return args.ContainsKey(key) && args[key] is bool ? (bool)args[key] : fallback; }

    T EnumArg<T>(string key, T fallback) where T : struct
    {
        if (!args.ContainsKey(key)) return fallback;
        object o = args[key];
        if (o is T) return (T)o;
        T parsed;
        return o != null && Enum.TryParse(o.ToString(), true, out parsed) ? parsed : fallback;
    }

    // ---- Ease curves, from 0 at t = 0 to 1 at t = 1 ----

    static float Ease(EaseType ease, float t)
    {
        const float pi = Mathf.PI;
        switch (ease)
        {
            case EaseType.linear: return t;
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return -t * (t - 2f);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -2f * t * t + 4f * t - 1f;
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: { float u = t - 1f; return u * u * u + 1f; }
            case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f + 4f * (t - 1f) * (t - 1f) * (t - 1f);
            case EaseType.easeInQuart: return t * t * t * t;
            case EaseType.easeOutQuart: { float u = t - 1f; return 1f - u * u * u * u; }
            case EaseType.easeInOutQuart: { if (t < 0.5f) return 8f * t * t * t * t; float u = t - 1f; return 1f - 8f * u * u * u * u; }
            case EaseType.easeInQuint: return t * t * t * t * t;
            case EaseType.easeOutQuint: { float u = t - 1f; return u * u * u * u * u + 1f; }
            case EaseType.easeInOutQuint: { if (t < 0.5f) return 16f * t * t * t * t * t; float u = t - 1f; return 1f + 16f * u * u * u * u * u; }
            case EaseType.easeInSine: return 1f - Mathf.Cos(t * pi / 2f);
            case EaseType.easeOutSine: return Mathf.Sin(t * pi / 2f);
            case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(pi * t) - 1f);
            case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            case EaseType.easeInOutExpo:
                if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                return t < 0.5f ? 0.5f * Mathf.Pow(2f, 20f * t - 10f) : 1f - 0.5f * Mathf.Pow(2f, -20f * t + 10f);
            case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
            case EaseType.easeOutCirc: { float u = t - 1f; return Mathf.Sqrt(1f - u * u); }
            case EaseType.easeInOutCirc:
                return t < 0.5f ? 0.5f * (1f - Mathf.Sqrt(1f - 4f * t * t)) : 0.5f * (Mathf.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f);
            case EaseType.easeInBounce: return 1f - Bounce(1f - t);
            case EaseType.easeOutBounce: return Bounce(t);
            case EaseType.easeInOutBounce: return t < 0.5f ? 0.5f * (1f - Bounce(1f - 2f * t)) : 0.5f * Bounce(2f * t - 1f) + 0.5f;
            case EaseType.easeInBack: { const float s = 1.70158f; return t * t * ((s + 1f) * t - s); }
            case EaseType.easeOutBack: { const float s = 1.70158f; float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
            case EaseType.easeInOutBack:
                {
                    const float s = 1.70158f * 1.525f;
                    if (t < 0.5f) { float u = 2f * t; return 0.5f * u * u * ((s + 1f) * u - s); }
                    float w = 2f * t - 2f;
                    return 0.5f * (w * w * ((s + 1f) * w + s) + 2f);
                }
            case EaseType.easeInElastic:
                if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                return -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * (2f * pi) / 0.3f);
            case EaseType.easeOutElastic:
                if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * (2f * pi) / 0.3f) + 1f;
            case EaseType.easeInOutElastic:
                if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                return t < 0.5f ? 0.5f * Ease(EaseType.easeInElastic, 2f * t) : 0.5f * Ease(EaseType.easeOutElastic, 2f * t - 1f) + 0.5f;
            case EaseType.spring:
                {
                    float v = (Mathf.Sin(t * pi * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
                    return t >= 1f ? 1f : v;
                }
            default: return t;
        }
    }

    static float Bounce(float t)
    {
        if (t < 1f / 2.75f) return 7.5625f * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}
