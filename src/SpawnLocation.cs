// UnderWater is the default, kept by obstacle types that set no location.
public enum SpawnLocation
{
    UnderWater,
    WaterSurface,
    BottomUnderWater,
    AboveWater
}
