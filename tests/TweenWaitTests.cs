/*
 * Measures when each wait instruction built on a tween lets a coroutine go on. Released starts a
 * one-second DOMove, then two coroutines that wait on separate instructions for the same tween,
 * one on the moved object and one on another object. It steps frames until the second one is
 * released and returns the seconds elapsed. Each test checks that time against a small window.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class TweenWaitTests
{
    class Waiter : MonoBehaviour
    {
        /// <summary>
        /// A value of -1 means the coroutine has not been released yet.
        /// </summary>
        public float releasedAt = -1;

        public IEnumerator Wait(CustomYieldInstruction instruction)
        {
            yield return instruction;
            releasedAt = Time.time;
        }
    }

    /// <summary>A one-second DOMove and a coroutine waiting on it; the seconds until release.</summary>
    static float Released(Func<Tween, CustomYieldInstruction> wait, float killAt = -1)
    {
        World.Fresh();
        GameObject target = new GameObject("Target", typeof(Waiter));
        Waiter waiter = target.GetComponent<Waiter>();
        float start = Time.time;
        Tween tween = target.transform.DOMove(new Vector3(10, 0, 0), 1f);
        waiter.StartCoroutine(waiter.Wait(wait(tween)));
        // The watcher lives on its own object, so destroying the moved target does not stop the
        // coroutine being timed.
        GameObject holder = new GameObject("Holder", typeof(Waiter));
        Waiter watcher = holder.GetComponent<Waiter>();
        watcher.StartCoroutine(watcher.Wait(wait(tween)));
        // The loop stops at 120 frames, about two seconds at the 1/60 s frame the menu steps.
        for (int i = 0; i < 120 && watcher.releasedAt < 0; i++)
        {
            // From killAt on, the target is destroyed, and the WaitForKill test expects the
            // release to follow within about one frame.
            if (killAt >= 0 && Time.time - start >= killAt)
            {
                UnityEngine.Object.Destroy(target);
            }
            Engine.Step();
        }
        return watcher.releasedAt - start;
    }

    [Fact]
    public void WaitForStartReleasesOnTheFirstFrameOfPlay()
    {
        Assert.InRange(Released(t => new DOTweenCYInstruction.WaitForStart(t)), 0.01f, 0.05f);
    }

    [Fact]
    public void WaitForPositionReleasesHalfWay()
    {
        Assert.InRange(Released(t => new DOTweenCYInstruction.WaitForPosition(t, 0.5f)), 0.49f, 0.55f);
    }

    [Fact]
    public void WaitForCompletionAndElapsedLoopsReleaseAtTheEnd()
    {
        Assert.InRange(Released(t => new DOTweenCYInstruction.WaitForCompletion(t)), 0.99f, 1.05f);
        Assert.InRange(Released(t => new DOTweenCYInstruction.WaitForElapsedLoops(t, 1)), 0.99f, 1.05f);
    }

    [Fact]
    public void WaitForRewindIsReleasedWhenTheTweenDies()
    {
        // The tween does not rewind, so the wait is released when it completes and dies at 1 s.
        Assert.InRange(Released(t => new DOTweenCYInstruction.WaitForRewind(t)), 0.99f, 1.05f);
    }

    [Fact]
    public void WaitForKillReleasesWhenTheTweenIsKilled()
    {
        Assert.InRange(Released(t => new DOTweenCYInstruction.WaitForKill(t), 0.3f), 0.3f, 0.37f);
    }
}
