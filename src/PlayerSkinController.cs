using Spine.Unity;
using UnityEngine;

// Applies the skin to the player's Spine skeleton.
public class PlayerSkinController : CustomMonoBehaviour {
	private string skin;

	public string Skin {
		get { return skin; }
		set {
			skin = value;
			GetComponentInChildren<SkeletonAnimation>().Skeleton.SetSkin(value);
		}
	}
}
