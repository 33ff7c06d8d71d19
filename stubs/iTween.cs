// Stand-in for iTween (Bob Berkebile's tweening plug-in for Unity): MoveTo, MoveBy and ScaleBy,
// linear over "time", with "loopType" "loop", "oncomplete" and "ignoretimescale". Other keys
// (easeType...) are accepted and ignored. One iTween component on the target per tween.
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Each call adds its own iTween component. On its first Update it records the start, then moves or
/// scales linearly over "time" each frame, restarting when looping and otherwise sending oncomplete
/// and removing itself.
/// </summary>
public class iTween : MonoBehaviour
{
    enum Kind { MoveTo, MoveBy, ScaleBy }

    Kind kind;
    Vector3 amount;        // MoveTo: world end position; MoveBy: offset; ScaleBy: factors
    Vector3 start;         // MoveTo: start position; ScaleBy: start localScale
    Vector3 applied;       // MoveBy: offset added so far
    float time, elapsed;
    bool begun, loop, unscaled;
    string oncomplete;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.MoveTo, args["position"] is Vector3 ? (Vector3)args["position"] : target.transform.position);
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.MoveBy, new Vector3(Num(args, "x", 0f), Num(args, "y", 0f), Num(args, "z", 0f)));
    }

    public static void ScaleBy(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.ScaleBy, args["amount"] is Vector3 ? (Vector3)args["amount"] : Vector3.one);
    }

    static void Launch(GameObject target, Hashtable args, Kind kind, Vector3 amount)
    {
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.amount = amount;
        t.time = Num(args, "time", 1f);
        t.loop = args["looptype"] != null && args["looptype"].ToString().ToLowerInvariant() == "loop";
        t.unscaled = args["ignoretimescale"] is bool && (bool)args["ignoretimescale"];
        t.oncomplete = args["oncomplete"] as string;
    }

    static float Num(Hashtable args, string key, float otherwise)
    {
        object v = args[key];
        return v == null ? otherwise : Convert.ToSingle(v, CultureInfo.InvariantCulture);
    }

    void Update()
    {
        Transform tr = transform;
        if (!begun)
        {
            begun = true;
            start = kind == Kind.MoveTo ? tr.position : tr.localScale;
        }
        elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
        float p = time > 0f ? Mathf.Min(1f, elapsed / time) : 1f;
        Apply(tr, p);
        if (p < 1f) return;
        if (loop)
        {
            Apply(tr, 0f);
            elapsed = 0f;
            return;
        }
        if (!string.IsNullOrEmpty(oncomplete)) gameObject.SendMessage(oncomplete, SendMessageOptions.DontRequireReceiver);
        Destroy(this);
    }

    void Apply(Transform tr, float p)
    {
        if (kind == Kind.MoveTo) tr.position = start + (amount - start) * p;
        else if (kind == Kind.ScaleBy) tr.localScale = start + (Vector3.Scale(start, amount) - start) * p;
        else
        {
            Vector3 want = amount * p;
            // Only the change since the last frame is added, so motion from other sources in
            // between is kept.
            tr.localPosition = tr.localPosition + (want - applied);
            applied = want;
        }
    }
}
