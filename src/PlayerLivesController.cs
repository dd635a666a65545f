/*
 * Holds the player's life count as a reactive property that starts at MAX_LIVES, which is 3, and
 * can be reset to it.
 */
using UniRx;
using UnityEngine;

public class PlayerLivesController : CustomMonoBehaviour {
	public const int MAX_LIVES = 3;

	public ReactiveProperty<int> Lives { get; private set; }

	private void Awake() {
		Lives = new ReactiveProperty<int>(MAX_LIVES);

		ResetToDefaults();
	}

	public void ResetToDefaults() {
		Lives.Value = MAX_LIVES;
	}
}
