/*
 * Places a group of coins just beyond the right side of the camera and then removes the group.
 * When the group is first enabled it caches its child transforms as coin spawn markers, hides
 * them, and works out a padded local bounding box once. Initialize uses the left edge of that box
 * to position the group, spawns one coin at each marker's new world position, and hands its Owner
 * to every coin. The left and right global points give the box's horizontal edges at its vertical
 * middle.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using UniRx;

public class CoinGroupController : CustomMonoBehaviour
{
	[SerializeField]
	[Space]
	private GameObject coinPrefab;

	/// <summary>
	/// Filled only on the first OnEnable and kept after that. The markers stay inactive, so only
	/// their positions are used.
	/// </summary>
	private List<Transform> coinSpawnPoints = new List<Transform>();

	private bool areBoundsCalculated;

	/// <summary>
	/// Padding added on every side of the bounds for the coin glow, on top of the sprite's
	/// half-size.
	/// </summary>
	private float glowOffset = 0.3f;
	private float spawnSafetyOffsetX = 10f;

	public Vector3 LeftBottomLocalPoint { get; private set; }
	public Vector3 RightTopLocalPoint { get; private set; }

	public Vector3 LeftmostGlobalPoint { get { return transform.position + new Vector3(LeftBottomLocalPoint.x, AveragePointLocalY); } }
	public Vector3 RightmostGlobalPoint { get { return transform.position + new Vector3(RightTopLocalPoint.x, AveragePointLocalY); } }

	/// <summary>
	/// Vertical middle of the bounds, for example -1.5 and 2.5 give 0.5.
	/// </summary>
	public float AveragePointLocalY { get { return ((LeftBottomLocalPoint.y + RightTopLocalPoint.y) / 2); } }

	public ScrollerBase Owner { get; set; }

	private void OnEnable()
	{
		if (coinSpawnPoints.Count < 1)
		{
			transform.GetChildren(coinSpawnPoints, true);
			coinSpawnPoints.ForEach(coinsSpawnPoint =>
			{
				coinsSpawnPoint.gameObject.SetActive(false);
			});
		}

		// Bounds are worked out once. If there are no markers, they stay at Vector3.zero.
		if(areBoundsCalculated == false)
		{
			CalculateBounds();
			areBoundsCalculated = true;
		}
	}

	public void Initialize(float verticalPosition)
	{
		SetSpawnPosition(verticalPosition);
		SpawnCoins();

		// Runs after the coins are spawned at the markers' updated positions, so the coins are
		// placed before the group is destroyed.
		Destroy();
	}

	private void SetSpawnPosition(float verticalPosition)
	{
		var halfCameraWidth = CameraHelper.CameraWidth / 2;
		// Example: localPosition.x 0, camera width 18 and left bound -3 give 9 + 0 + 3 = 12, plus
		// the offset of 10 gives 22, so the left bound ends up at 19.
		var newPositionX = halfCameraWidth + 
			transform.localPosition.x - LeftBottomLocalPoint.x;

		transform.localPosition = new Vector3(newPositionX + spawnSafetyOffsetX, verticalPosition);
	}

	private void SpawnCoins()
	{
		for (int i = 0; i < coinSpawnPoints.Count; i++)
		{
			var coinsSpawnPoint = coinSpawnPoints[i];
			var coin = coinPrefab.Spawn(coinsSpawnPoint.position);

			coin.GetComponent<CoinCollectibleController>().Owner = Owner;
		}
	}

	private void CalculateBounds()
	{
		if (coinSpawnPoints == null || coinSpawnPoints.Count < 1)
			return;

		// Every marker must carry a SpriteRenderer. Only the first marker's sprite size is used to
		// pad the box.
		var spriteRenderers = coinSpawnPoints.Select(x => x.GetComponent<SpriteRenderer>());

		var leftMostX = spriteRenderers.Min(x => x.transform.localPosition.x);
		var rightMostX = spriteRenderers.Max(x => x.transform.localPosition.x);

		var topMostY = spriteRenderers.Max(x => x.transform.localPosition.y);
		var downMostY = spriteRenderers.Min(x => x.transform.localPosition.y);

		var spriteRenderer = coinSpawnPoints[0].GetComponent<SpriteRenderer>();
		var spriteBound = spriteRenderer.sprite.bounds;

		// Example: markers from x -2 to 2 with sprite extents.x 0.5 and glow 0.3 give a box from
		// -2.8 to 2.8.
		leftMostX = leftMostX - glowOffset - spriteBound.extents.x;
		rightMostX = rightMostX + glowOffset + spriteBound.extents.x;
		topMostY = topMostY + glowOffset + spriteBound.extents.y;
		downMostY = downMostY - glowOffset -spriteBound.extents.y;

		LeftBottomLocalPoint = new Vector3(leftMostX, downMostY);
		RightTopLocalPoint = new Vector3(rightMostX, topMostY);
	}
}
