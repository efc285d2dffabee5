using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scale animations on Time.deltaTime, run as coroutines on one hidden runner object. A new
/// animation on a transform stops the one running on it.
/// </summary>
public static class TransformAnimations
{
    private class Runner : MonoBehaviour { }

    private static Runner runner;
    private static readonly Dictionary<Transform, Coroutine> running = new Dictionary<Transform, Coroutine>();

    public static void ChangeSizeAnimation(this Transform transform, float size, float speed)
    {
        Run(transform, ScaleTo(transform, Vector3.one * size, speed));
    }

    /// <summary>
    /// Grows to maxSizeRatio over upTime, then goes to originalSizeRatio over downTime.
    /// </summary>
    public static void IncreaseSizeAnimation(this Transform transform, float maxSizeRatio, float upTime, float originalSizeRatio, float downTime)
    {
        Run(transform, Chain(ScaleTo(transform, Vector3.one * maxSizeRatio, upTime), ScaleTo(transform, Vector3.one * originalSizeRatio, downTime)));
    }

    /// <summary>
    /// Swings the scale around where it started vibrato times, fading out, each swing's size
    /// varied at random by up to randomness times strength; ends at the starting scale.
    /// </summary>
    public static void ShakeScaleAnimation(this Transform transform, float duration, float strength, int vibrato, float randomness)
    {
        Vector3 start = transform.localScale;
        IEnumerator[] swings = new IEnumerator[vibrato + 1];
        for (int i = 0; i < vibrato; i++)
        {
            float swing = (strength + Random.Range(-randomness, randomness) * strength) * (1f - (float)i / vibrato);
            swings[i] = ScaleTo(transform, start + Vector3.one * (i % 2 == 0 ? swing : -swing), duration / (vibrato + 1));
        }
        swings[vibrato] = ScaleTo(transform, start, duration / (vibrato + 1));
        Run(transform, Chain(swings));
    }

    private static void Run(Transform transform, IEnumerator animation)
    {
        if (runner == null)
        {
            runner = new GameObject("TransformAnimations").AddComponent<Runner>();
            running.Clear();
        }
        if (running.TryGetValue(transform, out Coroutine previous))
        {
            runner.StopCoroutine(previous);
        }
        running[transform] = runner.StartCoroutine(animation);
    }

    private static IEnumerator ScaleTo(Transform transform, Vector3 target, float time)
    {
        Vector3 from = transform.localScale;
        for (float elapsed = 0f; elapsed < time; elapsed += Time.deltaTime)
        {
            transform.localScale = Vector3.Lerp(from, target, elapsed / time);
            yield return null;
        }
        transform.localScale = target;
    }

    private static IEnumerator Chain(params IEnumerator[] steps)
    {
        foreach (IEnumerator step in steps)
        {
            while (step.MoveNext())
            {
                yield return step.Current;
            }
        }
    }
}
