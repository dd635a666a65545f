// Stand-in for the cloud save service (the platform's saved game), kept in CloudSave.txt beside the Social data.
using System.IO;
using UnityEngine;

namespace Services
{
    public static class CloudSave
    {
        public static void Write(string data)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "CloudSave.txt"), data);
        }
    }
}
