/*
 * Base behaviour with frame-driven coroutine helpers: delayed actions, chained delays, a
 * normalized 0-to-1 lerp and an interruptible wait. Destroy recycles the object through
 * ObjectManager instead of destroying it, and the delayed overload schedules that call with
 * RunDelayedCoroutine. All timing adds deltaTime, or unscaledDeltaTime when real time is asked
 * for, once per frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class CustomMonoBehaviour : MonoBehaviour {

	// ATTRIBUTES --------------------------------------------------------------

	public bool IsDestroyed { get; set; }

    // PUBLIC METHODS --------------------------------------------------------------

    public virtual void Destroy() {
        ObjectManager.Recycle(gameObject);
    }

    public void Destroy(float delayInSeconds) {
        // The lambda calls the virtual parameterless Destroy, so an override also runs when the
        // delay ends.
        StartCoroutine( RunDelayedCoroutine( delayInSeconds , () => Destroy()));
    }

	public IEnumerator RunDelayedCoroutine(float delayInSeconds, Action action, bool useRealTime = false,  Func<bool> interruptCondition = null) {
		// Yielding the enumerator nests the wait; an interrupt ends it early and the action still
		// runs.
		yield return WaitForSecondsCoroutine (delayInSeconds, useRealTime, interruptCondition);

		if (action != null)
			action ();
	}

	public IEnumerator RunChainDelayedCoroutine(params DelayedWork[] delayedWorks) {
		foreach (DelayedWork delayedWork in delayedWorks) {
			// Each delay starts only after the previous action has run, so the delays add up.
			yield return StartCoroutine (RunDelayedCoroutine (delayedWork.DelayInSeconds, delayedWork.Action));
		}
	}

	public IEnumerator LerpCoroutine(Action<float> lerpAction, Action completedAction = null, Func<bool> interruptCondition = null,
		bool leaveLerpAsItIsOnInterrupt = false, float durationInSeconds = 1f, LerpOperationType operationType = LerpOperationType.Incremental, bool useRealTime = false) {
		if (lerpAction == null) {
			yield break;
		}

		float normalizedTime = 0;
		// A duration of zero or less skips the loop and jumps straight to the final value.
		if(durationInSeconds > 0) {
			while (normalizedTime < 1.0f) {
				if (interruptCondition != null && interruptCondition ()) {
					// True stops at the last value passed, still calling completedAction; false
					// breaks out and snaps to the end.
					if (leaveLerpAsItIsOnInterrupt) {
						if (completedAction != null)
							completedAction ();
						yield break;
					} else
						break;
				}

				if (operationType == LerpOperationType.Incremental)
					lerpAction.Invoke (normalizedTime);
				else
					lerpAction.Invoke (1.0f - normalizedTime);
			
				// With duration 2 and 0.5 seconds per frame, lerpAction gets 0, 0.25, 0.5, 0.75,
				// then 1 below.
				if (useRealTime)
					normalizedTime += Time.unscaledDeltaTime / durationInSeconds;
				else
					normalizedTime += Time.deltaTime / durationInSeconds;
				yield return null;
			}
		}

		if (operationType == LerpOperationType.Incremental)
			lerpAction.Invoke (1.0f);
		else
			lerpAction.Invoke (0);

		if (completedAction != null)
			completedAction ();
	}

	public IEnumerator WaitForSecondsCoroutine(float duration, bool useRealTime = false, Func<bool> interruptCondition = null) {
		float counter = 0;
		// The do-while always waits at least one frame, even when duration is zero or negative.
		do {
			if (!useRealTime) {
				counter += Time.deltaTime;
			} else {
				counter += Time.unscaledDeltaTime;
			}

			if (interruptCondition != null && interruptCondition ())
				yield break;

			yield return null;
		} while (counter < duration);

	}
}
