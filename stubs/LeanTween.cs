// Stand-in for the LeanTween tweening library: the tweens the game starts, run in game time by the
// Update of a hidden object that is kept across scenes.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal GameObject go;
    internal Vector3 from, to;
    internal Action<Vector3> set;
    internal float time, elapsed;
    internal bool pingPong, paused;
    internal Func<float, float> ease = k => k;
    internal Action done;

    public LTDescr setOnComplete(Action onComplete) { done = onComplete; return this; }
    public LTDescr setLoopPingPong() { pingPong = true; return this; }

    public LTDescr setEaseInOutBounce()
    {
        ease = k => k < 0.5f ? (1 - Bounce(1 - 2 * k)) / 2 : (1 + Bounce(2 * k - 1)) / 2;
        return this;
    }

    public LTDescr setEaseInOutElastic()
    {
        ease = k => k <= 0 || k >= 1 ? k : k < 0.5f
            ? -(float)(Math.Pow(2, 20 * k - 10) * Math.Sin((20 * k - 11.125) * 2 * Math.PI / 4.5)) / 2
            : (float)(Math.Pow(2, -20 * k + 10) * Math.Sin((20 * k - 11.125) * 2 * Math.PI / 4.5)) / 2 + 1;
        return this;
    }

    static float Bounce(float k)
    {
        if (k < 1 / 2.75f) return 7.5625f * k * k;
        if (k < 2 / 2.75f) return 7.5625f * (k -= 1.5f / 2.75f) * k + 0.75f;
        if (k < 2.5f / 2.75f) return 7.5625f * (k -= 2.25f / 2.75f) * k + 0.9375f;
        return 7.5625f * (k -= 2.625f / 2.75f) * k + 0.984375f;
    }
}

public class LeanTween : MonoBehaviour
{
    static List<LTDescr> tweens = new List<LTDescr>();
    static LeanTween driver;

    public static LTDescr move(GameObject go, Vector3 to, float time) =>
        Add(go, go.transform.position, to, time, v => go.transform.position = v);

    public static LTDescr moveY(GameObject go, float to, float time) =>
        Add(go, new Vector3(go.transform.position.y, 0), new Vector3(to, 0), time, v =>
        {
            Vector3 p = go.transform.position;
            go.transform.position = new Vector3(p.x, v.x, p.z);
        });

    public static LTDescr moveLocalY(GameObject go, float to, float time) =>
        Add(go, new Vector3(go.transform.localPosition.y, 0), new Vector3(to, 0), time, v => go.transform.localPosition.y = v.x);

    public static LTDescr scale(GameObject go, Vector3 to, float time) =>
        Add(go, go.transform.localScale, to, time, v => go.transform.localScale = v);

    public static LTDescr rotateZ(GameObject go, float to, float time) =>
        Add(go, new Vector3(go.transform.localRotation.eulerAngles.z, 0), new Vector3(to, 0), time, v => go.transform.localRotation = Quaternion.Euler(0, 0, v.x));

    public static void pause(GameObject go) => tweens.ForEach(t => t.paused |= t.go == go);
    public static void resume(GameObject go) => tweens.ForEach(t => t.paused &= t.go != go);

    /// <summary>
    /// Start values are read here, when the tween is made, unlike LeanTween, which reads them when
    /// the tween first runs.
    /// </summary>
    static LTDescr Add(GameObject go, Vector3 from, Vector3 to, float time, Action<Vector3> set)
    {
        if (!driver)
        {
            var host = new GameObject("LeanTween") { hideFlags = HideFlags.HideInHierarchy };
            DontDestroyOnLoad(host);
            driver = host.AddComponent<LeanTween>();
            tweens.Clear();
        }
        var tween = new LTDescr { go = go, from = from, to = to, time = time, set = set };
        tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        foreach (LTDescr t in tweens.ToArray())
        {
            if (!t.go) tweens.Remove(t);
            if (!t.go || t.paused) continue;
            t.elapsed += Time.deltaTime;
            float k = t.time > 0 ? t.elapsed / t.time : 1;
            if (t.pingPong) k = Mathf.PingPong(k, 1);
            bool end = !t.pingPong && k >= 1;
            t.set(t.from + (t.to - t.from) * t.ease(Math.Min(k, 1)));
            if (!end) continue;
            tweens.Remove(t);
            try
            {
                t.done?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
