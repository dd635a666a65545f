using UnityEngine;

public class CloudController : CustomMonoBehaviour
{
    private static CloudController instance;

    public static CloudController Instance => instance;

    private void Awake()
    {
        if (instance)
        {
            return;
        }
        instance = this;
    }

    /// <summary>
    /// Replaces the signed-in user's saved game with the given data.
    /// </summary>
    public void SavedGameData(string data)
    {
        Services.CloudSave.Write(data);
    }
}
