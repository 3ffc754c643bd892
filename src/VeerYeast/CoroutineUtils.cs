using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Coroutine bodies that wait, then run an action; started with StartCoroutine on any
/// MonoBehaviour. Formerly also named CoroutineHelper.
/// </summary>
public static class CoroutineUtils
{
    /// <summary>
    /// Runs the action after the given number of frames (0 runs it at once, in the first step).
    /// </summary>
    public static IEnumerator WaitForFrame(int frame, Action action)
    {
        for (int i = 0; i < frame; ++i)
        {
            yield return null;
        }
        action();
    }

    /// <summary>
    /// Waits the given number of frames, then the end of that frame, then runs the action.
    /// </summary>
    public static IEnumerator WaitForFrameOnFrameEnd(int frame, Action action)
    {
        for (int i = 0; i < frame; ++i)
        {
            yield return null;
        }
        yield return new WaitForEndOfFrame();
        action();
    }

    public static IEnumerator WaitForSecond(float second, Action action)
    {
        yield return new WaitForSeconds(second);
        action();
    }

    public static IEnumerator WaitForFrameThenSecond(int frame, float second, Action action)
    {
        for (int i = 0; i < frame; ++i)
        {
            yield return null;
        }
        yield return new WaitForSeconds(second);
        action();
    }
}
