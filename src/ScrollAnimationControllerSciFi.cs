/*
 * Fades the sci-fi underwater scroller in or out and lets it scroll only while it is active.
 * ThemeController calls Activate for the SciFi theme and Deactivate for every other theme.
 */
using UnityEngine;

public class ScrollAnimationControllerSciFi : ScrollAnimationController
{
    private bool isActivated;
    private Color transparentColor = new Color(1, 1, 1, 0);
    private Color opaqueColor = new Color(1, 1, 1, 1);

    protected override void Update()
    {
        if (isActivated)
            base.Update();
    }

    public void Activate(bool noFade = false)
    {
        // Repeat calls do nothing, so moving between two non-sci-fi themes starts no new fade.
        if (isActivated)
            return;

        isActivated = true;

        float duration = CalculateDuration(noFade);

        // Enabled before the fade so the ramp up from alpha 0 shows; Deactivate disables the
        // renderer only in the callback passed for after its fade.
        spriteRenderer.enabled = true;
        StartCoroutine(LerpCoroutine(t =>
        {
            spriteRenderer.color = Color.Lerp(transparentColor, opaqueColor, t);
        }, null, null, false, duration));
    }

    public void Deactivate(bool noFade = false)
    {
        if (!isActivated)
            return;

        isActivated = false;

        float duration = CalculateDuration(noFade);

        StartCoroutine(LerpCoroutine(t =>
        {
            spriteRenderer.color = Color.Lerp(opaqueColor, transparentColor, t);
        }, () => spriteRenderer.enabled = false, null, false, duration));
    }

    private float CalculateDuration(bool noFade)
    {
        // Same formula as ThemeController's cross-fade: FinalSpeed 9 gives 18 / 9 * 2.5 = 5
        // seconds.
        return noFade ? 0 : (18 / GameSceneController.Instance.FinalSpeed.Value) * 2.5f;
    }
}
