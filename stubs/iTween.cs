// Stand-in for the iTween library, written from the game's calls; it is not iTween's code. Tweens run
// on game time with the named easings, and call back by method name on the target's behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class iTween
{
    internal sealed class Tween
    {
        public GameObject go;
        public Hashtable args;
        public float clock;
        public bool begun, from, value;
        public Vector3 start, end;
    }

    internal static readonly List<Tween> tweens = new List<Tween>();
    static readonly string[] axes = { "x", "y", "z" };

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) =>
        MoveTo(target, Hash("x", position.x, "y", position.y, "z", position.z, "time", time));

    public static void MoveTo(GameObject target, Hashtable args) => tweens.Add(new Tween { go = target, args = args });

    /// <summary>The object jumps to the named values at once, then moves back to where it stood.</summary>
    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Vector3 end = target.transform.position;
        target.transform.position = Named(args, end);
        tweens.Add(new Tween { go = target, args = args, from = true, start = target.transform.position, end = end });
    }

    /// <summary>Eases a Vector2 from "from" to "to", handing each value to the onupdate method.</summary>
    public static void ValueTo(GameObject target, Hashtable args) =>
        tweens.Add(new Tween { go = target, args = args, value = true, start = (Vector2)args["from"], end = (Vector2)args["to"] });

    static Vector3 Named(Hashtable args, Vector3 v)
    {
        for (int a = 0; a < 3; a++)
            if (args.ContainsKey(axes[a]))
                v = Set(v, a, Number(args, axes[a], 0));
        return v;
    }

    static Vector3 Set(Vector3 v, int axis, float f) => axis == 0 ? new Vector3(f, v.y, v.z) : axis == 1 ? new Vector3(v.x, f, v.z) : new Vector3(v.x, v.y, f);

    static float Number(Hashtable args, string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

    /// <summary>
    /// A missing or unknown easetype is linear here, while iTween's default easing is easeOutExpo.
    /// </summary>
    static float Ease(string name, float t) => name switch
    {
        "easeInQuad" => t * t,
        "easeOutQuad" => t * (2 - t),
        "easeInCubic" => t * t * t,
        "easeInOutCubic" => t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(2 - 2 * t, 3) / 2,
        _ => t,
    };

    /// <summary>
    /// The "...params" entries are never read, unlike iTween, which passes them to the called
    /// method.
    /// </summary>
    static void Callback(Tween tw, string name, params object[] value)
    {
        GameObject target = tw.args[name + "target"] as GameObject ?? tw.go;
        if (tw.args[name] is string method && target)
            Engine.Broadcast(target, method, value);
    }

    internal static void Step()
    {
        foreach (Tween tw in tweens.ToList())
            if (!tw.go || !Step(tw))
                tweens.Remove(tw);
    }

    /// <summary>Advances one tween by a frame; false once it has ended.</summary>
    static bool Step(Tween tw)
    {
        tw.clock += Time.deltaTime;
        float delay = Number(tw.args, "delay", 0), time = Number(tw.args, "time", 1);
        if (tw.clock < delay)
            return true;
        if (!tw.begun)
        {
            tw.begun = true;
            if (!tw.from && !tw.value)
            {
                tw.start = tw.go.transform.position;
                tw.end = Named(tw.args, tw.start);
            }
            Callback(tw, "onstart");
        }
        float done = time <= 0 ? 1 : Math.Min(1, (tw.clock - delay) / time);
        Vector3 now = tw.start + (tw.end - tw.start) * Ease(tw.args["easetype"] as string, done);
        if (tw.value)
            Callback(tw, "onupdate", (Vector2)now);
        else
        {
            Vector3 p = tw.go.transform.position;
            for (int a = 0; a < 3; a++)
                if (tw.args.ContainsKey(axes[a]))
                    p = Set(p, a, done >= 1 ? tw.end[a] : now[a]);
            tw.go.transform.position = p;
        }
        if (done < 1)
            return true;
        Callback(tw, "oncomplete");
        return false;
    }
}
