/*
 * Collects the player's bonus controllers from its direct children and exposes the water board,
 * bubble shield and magnet ones by type. DeactivateAllBonuses walks that list to end every bonus
 * at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerBonusController : CustomMonoBehaviour {
	public List<BonusControllerBase> BonusControllers { get; private set; }

	public WaterBoardBonusController      WaterBoardBonusController      { get; private set; }
	public BubbleShieldBonusController BubbleShieldBonusController { get; private set; }
	public MagnetBonusController       MagnetBonusController       { get; private set; }

	private void Awake() {
		BonusControllers = new List<BonusControllerBase>();
		foreach (Transform child in transform) {
			BonusControllers.Add(child.GetComponent<BonusControllerBase>());
		}

		WaterBoardBonusController = GetComponentInChildren<WaterBoardBonusController>();
		BubbleShieldBonusController = GetComponentInChildren<BubbleShieldBonusController>();
		MagnetBonusController = GetComponentInChildren<MagnetBonusController>();
	}

	public void DeactivateAllBonuses() {
		BonusControllers.ForEach(bonus => {
			// Coroutines are stopped first so that no running coroutine of the bonus keeps acting
			// after it is deactivated.
			bonus.StopAllCoroutines();
			bonus.OnBecomeDeactive(false);
		});
	}
}
