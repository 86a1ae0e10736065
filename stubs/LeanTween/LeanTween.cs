// Stand-in for the LeanTween tween library: a small working replacement written from this game's calls.
// A tween goes from the value at its start to its target over its time, advancing with the engine's
// frames on a hidden object kept across scenes, and calls its completion once at the end.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
    internal GameObject target;
    internal float time, elapsed;
    internal Action<float> apply;
    internal Action onComplete;
    internal bool easeOutBounce;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setEaseOutBounce()
    {
        easeOutBounce = true;
        return this;
    }
}

public class LeanTween : MonoBehaviour
{
    private static List<LTDescr> _tweens = new List<LTDescr>();
    private static GameObject _runner;

    public static bool isTweening(GameObject target) => _tweens.Exists(tween => tween.target == target);

    public static void cancel(GameObject target) => _tweens.RemoveAll(tween => tween.target == target);

    public static LTDescr scale(GameObject target, Vector3 to, float time) => Scale(target.transform, to, time);

    public static LTDescr scale(RectTransform target, Vector3 to, float time) => Scale(target, to, time);

    private static LTDescr Scale(Transform target, Vector3 to, float time)
    {
        var from = target.localScale;
        return Add(target.gameObject, time, f => target.localScale = from + (to - from) * f);
    }

    public static LTDescr move(GameObject target, Vector3 to, float time)
    {
        var from = target.transform.position;
        return Add(target, time, f => target.transform.position = from + (to - from) * f);
    }

    /// <summary>
    /// This stub tweens the world y position; LeanTween's moveLocalY tweens the local position's y.
    /// </summary>
    public static LTDescr moveLocalY(GameObject target, float to, float time)
    {
        var transform = target.transform;
        var from = transform.position.y;
        return Add(target, time, f => transform.position = new Vector3(transform.position.x, from + (to - from) * f, transform.position.z));
    }

    // To a z angle, the short way round.
    public static LTDescr rotate(RectTransform target, float to, float time)
    {
        var from = target.rotation.eulerAngles.z;
        var turn = ((to - from) % 360 + 540) % 360 - 180;
        return Add(target.gameObject, time, f => target.rotation = Quaternion.Euler(0, 0, from + turn * f));
    }

    // The alpha of the object's SpriteRenderer, else of its Image.
    public static LTDescr alpha(GameObject target, float to, float time)
    {
        var sprite = target.GetComponent<SpriteRenderer>();
        var image = target.GetComponent<Image>();
        var from = sprite ? sprite.color : image.color;
        return Add(target, time, f =>
        {
            var color = new Color(from.r, from.g, from.b, from.a + (to - from.a) * f);
            if (sprite) sprite.color = color;
            else image.color = color;
        });
    }

    public static LTDescr value(GameObject target, Action<float> callOnUpdate, float from, float to, float time) =>
        Add(target, time, f => callOnUpdate(from + (to - from) * f));

    public static LTDescr value(float from, float to, float time) => Add(null, time, f => { });

    private static LTDescr Add(GameObject target, float time, Action<float> apply)
    {
        if (!_runner)
        {
            _runner = new GameObject("LeanTween");
            _runner.AddComponent<LeanTween>();
            DontDestroyOnLoad(_runner);
        }
        var tween = new LTDescr { target = target, time = time, apply = apply };
        _tweens.Add(tween);
        return tween;
    }

    private void Update()
    {
        foreach (var tween in _tweens.ToArray())
        {
            if (!_tweens.Contains(tween)) continue;
            if (tween.target != null && !tween.target)
            {
                _tweens.Remove(tween);
                continue;
            }
            tween.elapsed += Time.deltaTime;
            float f = tween.time > 0 ? Math.Min(1, tween.elapsed / tween.time) : 1;
            tween.apply(tween.easeOutBounce ? EaseOutBounce(f) : f);
            if (f < 1) continue;
            _tweens.Remove(tween);
            tween.onComplete?.Invoke();
        }
    }

    private static float EaseOutBounce(float f)
    {
        const float n = 7.5625f, d = 2.75f;
        if (f < 1 / d) return n * f * f;
        if (f < 2 / d) return n * (f -= 1.5f / d) * f + 0.75f;
        if (f < 2.5f / d) return n * (f -= 2.25f / d) * f + 0.9375f;
        return n * (f -= 2.625f / d) * f + 0.984375f;
    }
}
