/*
 * Lets a Unity coroutine pause until a DOTween tween reaches a given state: completion, rewind,
 * kill, a loop count, a position or its first start. Each class keeps the tween it was built with
 * and answers Unity's keepWaiting check on every frame, so the coroutine resumes the first frame
 * the check is false. Every check also ends once the tween is no longer active, so killing a tween
 * releases any coroutine waiting on it, even if the awaited state never happens.
 */
using DG.Tweening;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenCYInstruction
    {
        public class WaitForCompletion : CustomYieldInstruction
        {
            private readonly Tween t;

            public WaitForCompletion(Tween tween) { t = tween; }

            /// <summary>
            /// Waiting ends when the tween completes or when it stops being active, whichever comes
            /// first.
            /// </summary>
            public override bool keepWaiting { get { return t.active && !t.IsComplete(); } }
        }

        public class WaitForRewind : CustomYieldInstruction
        {
            private readonly Tween t;

            public WaitForRewind(Tween tween) { t = tween; }

            public override bool keepWaiting
            {
                // Until the tween has played once it keeps waiting; after that it waits while
                // position times (completed loops + 1) is above zero, so a tween back at position
                // 0 releases the coroutine.
                get { return t.active && (!t.playedOnce || t.position * (t.CompletedLoops() + 1) > 0); }
            }
        }

        public class WaitForKill : CustomYieldInstruction
        {
            private readonly Tween t;

            public WaitForKill(Tween tween) { t = tween; }

            public override bool keepWaiting { get { return t.active; } }
        }

        public class WaitForElapsedLoops : CustomYieldInstruction
        {
            private readonly Tween t;
            private readonly int elapsedLoops;

            public WaitForElapsedLoops(Tween tween, int elapsedLoops)
            {
                t = tween;
                this.elapsedLoops = elapsedLoops;
            }

            /// <summary>
            /// With elapsedLoops 0 or less the comparison is false at once, so the coroutine
            /// resumes on its next check.
            /// </summary>
            public override bool keepWaiting { get { return t.active && t.CompletedLoops() < elapsedLoops; } }
        }

        public class WaitForPosition : CustomYieldInstruction
        {
            private readonly Tween t;
            private readonly float position;

            public WaitForPosition(Tween tween, float position)
            {
                t = tween;
                this.position = position;
            }

            public override bool keepWaiting
            {
                // The value compared is position times (completed loops + 1); for example,
                // position 0.5 with one loop done gives 0.5 * 2 = 1.0, which releases a wait for
                // position 1.0.
                get { return t.active && t.position * (t.CompletedLoops() + 1) < position; }
            }
        }

        public class WaitForStart : CustomYieldInstruction
        {
            private readonly Tween t;
            public WaitForStart(Tween tween) { t = tween; }

            public override bool keepWaiting { get { return t.active && !t.playedOnce; } }
        }
    }
}
