/*
 * Small helpers: a child lookup by name, a seconds-to-"mm:ss" formatter, and delayed callbacks run
 * as coroutines on one lazily made GameUtility object.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameUtility : MonoBehaviour
{
    private static GameUtility instance;

    public static GameUtility GetInstance()
    {
        // Unity's bool test is false for a destroyed object, so a destroyed instance is made
        // again.
        if (!instance)
            instance = new GameObject("GameUtility").AddComponent<GameUtility>();
        return instance;
    }

    /// <summary>
    /// The first object under root, inactive ones too, with that name, and its component T.
    /// </summary>
    public static T FindDeepChild<T>(GameObject root, string childName) where T : Component
    {
        // The search includes root itself. It stops at the first name match, so a match without T
        // gives null even if a later match has one.
        foreach (var child in root.GetComponentsInChildren<Transform>(true))
        {
            if (child.name == childName)
                return child.GetComponent<T>();
        }
        return null;
    }

    /// <summary>
    /// 90 gives "01:30".
    /// </summary>
    public static string SecondToMinute(int seconds)
    {
        // Minutes are not capped: 3725 gives "62:05".
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    public void DelayTime(float seconds, Action action)
    {
        // This runs on the shared object, so deactivating or destroying it stops the pending
        // action. WaitForSeconds counts scaled time.
        StartCoroutine(DelayTimeCallBack(seconds, action));
    }

    IEnumerator DelayTimeCallBack(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
