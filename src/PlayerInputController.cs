/*
 * Polls the Rewired player named "Player" every frame and copies whether its jump button is held
 * into the Jump reactive property.
 */
using Rewired;
using UniRx;
using UnityEngine;

public class PlayerInputController : CustomMonoBehaviour {
	private Player playerInput;
	public ReactiveProperty<bool> Jump { get; protected set; }

	private void Awake() {
		Jump = new ReactiveProperty<bool>(false);
	}

	private void Start() {
		playerInput = ReInput.players.GetPlayer("Player");
	}

	private void Update() {
		Jump.Value = playerInput.GetButton(ControllerActions.JUMP);
	}
}
