/*
 * Endlessly spawns small groups of background fish just off screen, all moving the same way.
 * Pooled fish from earlier runs are recycled each time the spawner is enabled, and then the loop
 * starts again.
 */
using System.Collections;
using UnityEngine;

public class SmallFishSpawnerController : CustomMonoBehaviour
{
    [Space]
    [SerializeField]
    private GameObject smallFishPrefab;

    [Space]
    [SerializeField]
    private Transform spawnTopLimit;

    [SerializeField]
    private Transform spawnBottomLimit;

    private readonly SmallFishController.MoveDirection[] moveDirections =
    {
        SmallFishController.MoveDirection.Left,
        SmallFishController.MoveDirection.Right
    };

    private void OnEnable()
    {
        // Returning all pooled fish first keeps leftovers from an earlier enable out of the new
        // run.
        smallFishPrefab.RecycleAll();
        StartCoroutine(SpawnSmallFishesCoroutine());
    }

    private IEnumerator SpawnSmallFishesCoroutine()
    {
        while (true)
        {
            // Range with integer arguments excludes the upper bound, so a group holds 2, 3 or 4
            // fish.
            var fishCount = UnityEngine.Random.Range(2, 5);
            var moveDirection = moveDirections[UnityEngine.Random.Range(0, 2)];
            var halfCameraWidth = CameraHelper.CameraWidth / 2f;
            // Each fish starts 5 units beyond half the camera width. The side is set by the sign
            // of the direction's integer value, and the same direction is passed to every fish in
            // the group.
            var startPosX = -1 * (int) moveDirection * (halfCameraWidth + 5f);
            var basePosY = UnityEngine.Random.Range(spawnBottomLimit.position.y, spawnTopLimit.position.y);
            for (var i = 0; i < fishCount; i++)
            {
                var smallFish = smallFishPrefab.Spawn(transform);
                // Each fish is scattered up to 2 units above or below the group's base height,
                // which lies between the two limit transforms.
                var posY = basePosY + UnityEngine.Random.Range(-2f, 2f);
                smallFish.transform.position = new Vector3(startPosX, posY);
                smallFish.GetComponent<SmallFishController>().Initialize(moveDirection);
                // Fish in a group appear 5 seconds apart, and after each group the loop waits
                // another 10 seconds.
                yield return WaitForSecondsCoroutine(5f, true);
            }

            yield return WaitForSecondsCoroutine(10f, true);
        }
    }
}
