// Stand-in for DOTween (DG.Tweening): DOMove moves a transform over frames of simulated time, then
// runs its OnComplete callback. A hidden object of its own, kept across scenes, advances the tweens.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        internal static readonly List<Tweener> running = new List<Tweener>();
        static GameObject runner;

        Transform target;
        Vector3 start;
        Vector3 end;
        float duration;
        float elapsed;
        System.Action onComplete;

        internal Tweener(Transform target, Vector3 end, float duration)
        {
            if (!runner)
            {
                runner = new GameObject("[DOTween]");
                runner.AddComponent<TweenRunner>();
                UnityEngine.Object.DontDestroyOnLoad(runner);
            }
            this.target = target;
            start = target.position;
            this.end = end;
            this.duration = duration;
            running.Add(this);
        }

        public Tweener OnComplete(System.Action action)
        {
            onComplete = action;
            return this;
        }

        internal void Advance()
        {
            elapsed += Time.deltaTime;
            // Progress is linear here, whereas DOTween's default ease is OutQuad, so positions
            // partway through differ from the library's.
            target.position = Vector3.Lerp(start, end, System.Math.Min(1f, elapsed / duration));
            if (elapsed >= duration)
            {
                running.Remove(this);
                onComplete?.Invoke();
            }
        }
    }

    class TweenRunner : MonoBehaviour
    {
        void Update()
        {
            foreach (Tweener t in Tweener.running.ToArray())
            {
                t.Advance();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, endValue, duration);
        }
    }
}
