/*
 * Underwater background strip, laying its pieces exactly as SizeBasedSpawner does, with nothing
 * added.
 */
using UnityEngine;

public class UnderWaterBackgroundSpawner : SizeBasedSpawner
{
}
