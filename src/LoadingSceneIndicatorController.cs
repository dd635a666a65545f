/*
 * Spins the loading icon while object pools are created, then loads the main menu scene when pool
 * creation reports it is done.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingSceneIndicatorController : CustomMonoBehaviour
{
    private void Start()
    {
        StartCoroutine(LoadingIconCoroutine());

        ObjectManager.CreatePoolsAsync(null, () =>
        {
            SceneManager.LoadScene(GameManager.MAIN_MENU_SCENE);
        });
    }

    private IEnumerator LoadingIconCoroutine()
    {
        while (true)
        {
            // Turns once per second, whatever the frame rate.
            transform.Rotate(new Vector3(0, 0, -1), 360 * Time.deltaTime);
            yield return null;
        }
    }
}
