/*
 * A coroutine that waits the given number of scaled-time seconds, then runs the action. It does
 * nothing unless started with StartCoroutine.
 */
using UnityEngine;
using System.Collections;


public class DelayToInvoke : MonoBehaviour
{
    public static IEnumerator DelayToInvokeDo(System.Action action, float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        action();
    }
}
