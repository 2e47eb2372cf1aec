// Stand-in for DOTween: position tweens over game time, advanced by a hidden runner that lives
// across scene loads. Only the members the game scripts use.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal TweenCallback onComplete;
        internal float duration;
        bool complete;

        public bool active { get; internal set; } = true;
        public bool playedOnce { get; internal set; }
        /// <summary>Seconds played in the current loop.</summary>
        public float position { get; internal set; }

        public bool IsComplete() { return complete; }
        public int CompletedLoops() { return complete ? 1 : 0; }

        /// <summary>One frame; returns false once the tween is dead.</summary>
        internal virtual bool Update(float dt)
        {
            if (!playedOnce)
            {
                playedOnce = true;
                Begin();
            }
            position = Mathf.Min(position + dt, duration);
            Apply(duration <= 0 ? 1f : position / duration);
            if (position >= duration)
            {
                complete = true;
                onComplete?.Invoke();
                active = false;
            }
            return active;
        }

        internal virtual void Begin() { }
        internal virtual void Apply(float t) { }
        internal virtual bool TargetGone { get { return false; } }
    }

    public class Tweener : Tween { }

    class MoveTweener : Tweener
    {
        internal Transform target;
        internal Vector3 from;
        internal Vector3 to;

        internal override void Begin() { from = target.position; }
        /// <summary>
        /// The move here is linear. Real DOTween eases a tween with its default ease, Ease.OutQuad,
        /// unless another ease is set, so positions between start and end differ from the real
        /// library.
        /// </summary>
        internal override void Apply(float t) { target.position = Vector3.Lerp(from, to, t); }
        internal override bool TargetGone { get { return target == null; } }
    }

    class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            instance.tweens.Add(t);
        }

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.TargetGone)
                {
                    t.active = false;
                }
                else
                {
                    t.Update(Time.deltaTime);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var t = new MoveTweener { target = target, to = endValue, duration = duration };
            TweenRunner.Add(t);
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
