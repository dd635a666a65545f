/*
 * Small helpers: an angle from a direction, child removal and listing, a coroutine stop that
 * allows null, and a text binding for observables.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UniRx;
using UnityEngine;

public static class Extensions
{
    // Degrees from the x axis, -180 to 180.
    public static float GetAngle(Vector2 direction)
    {
        // Atan2 takes y first; (0, 1) gives 90 and (-1, 0) gives 180.
        return Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
    }

    public static void DestroyAllChildren(this GameObject gameObject)
    {
        foreach (Transform child in gameObject.transform)
        {
            // Destroy takes effect after the current frame's update, so the loop still walks every
            // child.
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    public static void GetChildren(this Transform transform, List<Transform> children, bool includeInactive)
    {
        foreach (Transform child in transform)
        {
            if (includeInactive || child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }
    }

    public static void StopCoroutine(this Coroutine coroutine, MonoBehaviour owner)
    {
        if (coroutine != null)
        {
            owner.StopCoroutine(coroutine);
        }
    }

    public static IDisposable SubscribeToText<T>(this IObservable<T> source, TextMeshProUGUI text)
    {
        // Dispose the returned subscription to stop updating the text.
        return source.Subscribe(value => text.text = value.ToString());
    }
}
