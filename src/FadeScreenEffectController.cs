using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades a full-screen image in real time, so a fade finishes even while the game is paused.
/// </summary>
public class FadeScreenEffectController : CustomMonoBehaviour
{
    [Space]
    [SerializeField]
    private Image image;

    private static FadeScreenEffectController instance;

    public static FadeScreenEffectController Instance => instance;

    private void Awake()
    {
        if (instance)
        {
            return;
        }
        instance = this;
    }

    /// <summary>
    /// Clears the dark screen.
    /// </summary>
    public IEnumerator FadeInScreenCoroutine()
    {
        return LerpCoroutine(t => SetAlpha(1f - t), durationInSeconds: 0.5f, useRealTime: true);
    }

    /// <summary>
    /// Darkens the screen.
    /// </summary>
    public IEnumerator FadeOutScreenCoroutine(float fadeDuration = 0.5f)
    {
        return LerpCoroutine(SetAlpha, durationInSeconds: fadeDuration, useRealTime: true);
    }

    private void SetAlpha(float alpha)
    {
        var color = image.color;
        color.a = alpha;
        image.color = color;
        image.enabled = alpha > 0f;
    }
}
