/*
 * Shows the score multiplier and plays a short punch animation each time the value changes. The
 * subscription lasts until the player controller is destroyed.
 */
using DG.Tweening;
using TMPro;
using UniRx;
using UnityEngine;

public class ScoreMultiplierDisplayController : DisplayControllerBase
{
    [Space]
    [SerializeField]
    private TextMeshProUGUI scoreMultiplierText;

    public override void SubscribeToPlayerValue()
    {
        GamePlayObserver.Instance.ScoreMultiplier
            .TakeUntilDestroy(GameManager.Instance.PlayerInfo.PlayerController)
            .Subscribe(_ => ManageScoreMultiplier());
    }

    private void ManageScoreMultiplier()
    {
        scoreMultiplierText.text = GamePlayObserver.Instance.ScoreMultiplier.ToString();
        // Killing the running tween and resetting the scale to 1 keeps quick changes in a row from
        // leaving the text enlarged.
        scoreMultiplierText.transform.DOKill();
        scoreMultiplierText.transform.localScale = new Vector3(1f, 1f, 1f);
        // Two yoyo loops of 0.25 seconds each scale the text up to 1.5 and back to 1, about 0.5
        // seconds in all.
        scoreMultiplierText.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.25f).SetLoops(2, LoopType.Yoyo)
            .SetEase(Ease.InQuad);
    }
}
