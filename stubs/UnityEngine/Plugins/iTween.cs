// Stand-in of the iTween plug-in (global namespace), for running the scripts outside Unity. Linear easing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
    sealed class Scale { public Vector3 from, to; public float time, elapsed; }

    static readonly Dictionary<GameObject, Scale> live = new Dictionary<GameObject, Scale>(ReferenceEqualityComparer.Instance);

    static iTween() { Player.OnFrame += Step; }

    // A new ScaleTo on the same object replaces the running one.
    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        live[target] = new Scale { from = target.transform.localScale, to = scale, time = time };
    }

    static void Step()
    {
        foreach (KeyValuePair<GameObject, Scale> kv in new List<KeyValuePair<GameObject, Scale>>(live))
        {
            Scale s = kv.Value;
            if (!kv.Key) { live.Remove(kv.Key); continue; }
            s.elapsed += Time.deltaTime;
            float f = Math.Min(1f, s.elapsed / s.time);
            kv.Key.transform.localScale = s.from + (s.to - s.from) * f;
            if (f >= 1f) live.Remove(kv.Key);
        }
    }
}
