/*
 * Scrolls a ship leftward like other scrollables while a coroutine sounds its horn at random
 * intervals. Awake finds the child AudioSource that the horn uses and that Scroll checks before
 * destroying the ship.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class ShipController : ScrollableBase
{
    AudioSource audioSource;

    public ShipController()
    {

    }

    //	Awake
    protected override void Awake()
    {
        base.Awake();

        audioSource = GetComponentInChildren<AudioSource>();
    }

    //	OnEnable
    protected override void OnEnable()
    {
        base.OnEnable();

        //  Has to use coroutine to make a loop.
        StartCoroutine(PlayHornCoroutine());
    }

    protected override void Scroll()
    {
        float oldLocalPositionX = transform.localPosition.x;
        float newLocalPositionX = Mathf.MoveTowards(oldLocalPositionX, destinationX, Owner.Speed.Value * Owner.speedRatio * speedRatio * Time.deltaTime);
        transform.localPosition = new Vector3(newLocalPositionX, transform.localPosition.y);

        // Reaching destinationX is not enough: the ship stays until its horn has finished, so a
        // sound is not cut off mid-play.
        if (transform.localPosition.x <= destinationX && !audioSource.isPlaying)
        {
            Destroy();
        }
    }

    IEnumerator PlayHornCoroutine()
    {
        while (true)
        {
            SoundFxManager.Instance.PlaySteamShipHorn(audioSource, 1);
            // Each horn is followed by a wait of 3 to 7 seconds; the loop runs until the object is
            // disabled.
            yield return WaitForSecondsCoroutine(Random.Range(3f, 7f));
        }
    }
}
