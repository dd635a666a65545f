/*
 * On Awake, loads the scene named LoadingScene, which replaces the current one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitializerController : MonoBehaviour
{
    void Awake()
    {
        SceneManager.LoadScene("LoadingScene");
    }
}
