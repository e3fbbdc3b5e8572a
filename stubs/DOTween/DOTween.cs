// Stand-in for DOTween: a rotation tween run by the engine stand-in's frame loop.
using UnityEngine;

namespace DG.Tweening;

public enum Ease
{
    Linear
}

public class Tweener(Transform target, Vector3 endValue, float duration)
{
    private Vector3 startValue = target.eulerAngles;
    private float elapsed;
    private bool relative;

    public Tweener SetRelative()
    {
        relative = true;
        return this;
    }

    public Tweener SetEase(Ease ease) => this;

    internal bool Update()
    {
        elapsed = Math.Min(elapsed + Time.deltaTime, duration);
        target.eulerAngles = startValue + (relative ? endValue : endValue - startValue) * (elapsed / duration);
        return elapsed == duration;
    }
}

public static class ShortcutExtensions
{
    public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
    {
        Tweener tweener = new Tweener(target, endValue, duration);
        Engine.updates.Add(tweener.Update);
        return tweener;
    }
}
