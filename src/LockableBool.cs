/*
 * Tracks lock reasons in a set, and a false initial value starts locked by CallReason.None.
 * SetState reports every call to onStateSet, but reports to onChanged only when the combined value
 * flips.
 */
using System;
using System.Collections.Generic;

// True only while no reason holds it false; each reason locks and unlocks on its own.
public class LockableBool
{
	private readonly HashSet<CallReason> locks = new HashSet<CallReason>();
	private readonly Action<bool, CallReason> onStateSet;
	private readonly Action<bool, CallReason> onChanged;

	public LockableBool(bool initialValue, Action<bool, CallReason> onStateSet, Action<bool, CallReason> onChanged)
	{
		if (!initialValue) locks.Add(CallReason.None);
		this.onStateSet = onStateSet;
		this.onChanged = onChanged;
	}

	private bool Value
	{
		get { return locks.Count == 0; }
	}

	public void SetState(bool state, CallReason callReason)
	{
		bool oldValue = Value;
		// The set ignores repeats, so one unlock clears a reason however often it was locked.
		if (state) locks.Remove(callReason);
		else locks.Add(callReason);

		if (onStateSet != null) onStateSet(state, callReason);
		if (oldValue != Value && onChanged != null) onChanged(Value, callReason);
	}

	public static implicit operator bool(LockableBool lockableBool)
	{
		return lockableBool.Value;
	}
}
