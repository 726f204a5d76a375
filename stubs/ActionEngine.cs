// A small replacement for the ActionEngine tween library (no registry serves it): scale tweens,
// sequences and easings, played as coroutines in the engine stand-in's frames.
using System;
using System.Collections;
using UnityEngine;

namespace ActionEngine
{
    public enum Easings
    {
        Linear,
        ElasticOut
    }

    public sealed class ActionInstance
    {
        private Coroutine coroutine;

        internal void Play(AEAction action)
        {
            Kill();
            coroutine = AE.Runner.StartCoroutine(action.Run());
        }

        // Stops the action where it is.
        public void Kill()
        {
            if (coroutine != null)
                AE.Runner.StopCoroutine(coroutine);
            coroutine = null;
        }
    }

    public sealed class AEAction
    {
        internal Transform target;
        internal Vector3 scale;
        internal float duration;
        internal Easings easing;
        internal AEAction[] parts = new AEAction[0];

        public AEAction SetEasing(Easings easing)
        {
            this.easing = easing;
            return this;
        }

        internal IEnumerator Run()
        {
            foreach (var part in parts) {
                var run = part.Run();
                while (run.MoveNext())
                    yield return run.Current;
            }
            if (target == null)
                yield break;
            var from = target.localScale;
            for (float time = 0; time < duration && target; ) {
                yield return null;
                time += Time.deltaTime;
                var t = Mathf.Clamp01(time / duration);
                if (easing == Easings.ElasticOut)
                    t = t >= 1 ? 1 : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * 2 * Math.PI / 3) + 1);
                if (target)
                    target.localScale = Vector3.LerpUnclamped(from, scale, t);
            }
        }
    }

    public static class AE
    {
        private static MonoBehaviour runner;

        internal static MonoBehaviour Runner
        {
            get {
                if (runner == null)
                    runner = new GameObject("ActionEngine").AddComponent<MonoBehaviour>();
                return runner;
            }
        }

        public static AEAction Sequence(params AEAction[] parts)
        {
            return new AEAction { parts = parts };
        }

        public static void Play(AEAction action, ActionInstance instance)
        {
            instance.Play(action);
        }

        public static AEAction AEScale(this Transform target, Vector3 scale, float duration)
        {
            return new AEAction { target = target, scale = scale, duration = duration };
        }
    }
}
