/*
 * Holds a delay in seconds and the action RunChainDelayedCoroutine runs after it.
 */
using System;

public class DelayedWork {

	public DelayedWork(float delayInSeconds, Action action) {
		DelayInSeconds = delayInSeconds;
		Action = action;
	}

	public float DelayInSeconds { get; private set; }

	public Action Action { get; private set; }
}
