using UnityEngine;

public class OtherObstaclesController : ObstacleController
{
	public override void Initialize(float bottomSpawnPointY, float spawnSafetyOffsetX)
	{
        //Spawn noktasının 3 de birini kadar SpriteRenderer'ın height'ın offset veriyoruz. Böylece Teki spawn noktasının üzerinde oluyor ve biraz gözükduktan sonra smooth bir hareket yapıyor.
		var spriteWorldHeight = this.SpriteRenderer.bounds.size.y;
		// The offset is a third of the height, not the base half. With a height of 3 the centre
		// sits 1 above the point and the bottom edge 0.5 below it.
		var heightOffset = spriteWorldHeight / 3f;

		var y = bottomSpawnPointY + heightOffset;

		// Only y is set from the point. x keeps its current value plus the safety offset.
		this.transform.position = new Vector3(this.transform.position.x + spawnSafetyOffsetX, y);
	}
}
