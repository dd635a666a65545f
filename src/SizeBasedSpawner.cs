using System.Collections.Generic;
using UnityEngine;

// Lays pieces edge to edge from the left edge of the view, each next one at the last one's left
// edge plus its width times spawnedObjectWidthFactor, so the strip always covers the view.
public class SizeBasedSpawner : ScrollerBase
{
    [Space]
    public float spawnedObjectWidthFactor = 1f;

    private List<GameObject> prefabs;
    private int prefabIndex;
    private SpriteRenderer lastPiece;

    public void SetTheme(List<GameObject> prefabs)
    {
        this.prefabs = prefabs;
        prefabIndex = 0;
    }

    private void Update()
    {
        Speed.Value = GameSceneController.Instance.FinalSpeed.Value;
        if (!GameSceneController.Instance.IsSpawning || prefabs == null || prefabs.Count == 0)
        {
            return;
        }

        float halfCameraWidth = CameraHelper.CameraWidth / 2f;
        bool hasLastPiece = lastPiece && lastPiece.gameObject.activeInHierarchy;
        if (hasLastPiece && lastPiece.bounds.max.x > halfCameraWidth)
        {
            return;
        }

        float leftX = hasLastPiece ? lastPiece.bounds.min.x + lastPiece.bounds.size.x * spawnedObjectWidthFactor : -halfCameraWidth;

        GameObject piece = prefabs[prefabIndex++ % prefabs.Count].Spawn(transform);
        piece.GetComponent<ScrollableBase>().Owner = this;
        lastPiece = piece.GetComponent<SpriteRenderer>();
        piece.transform.position += new Vector3(leftX - lastPiece.bounds.min.x, 0f);
    }
}
