using UnityEngine;

// The main camera's view in world units.
public static class CameraHelper
{
    public static float CameraHeight
    {
        get { return Camera.main.orthographicSize * 2f; }
    }

    public static float CameraWidth
    {
        get { return CameraHeight * Camera.main.aspect; }
    }
}
