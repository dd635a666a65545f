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
            SceneManager.LoadScene("MainMenu");
        });
    }

    private IEnumerator LoadingIconCoroutine()
    {
        while (true)
        {
            transform.Rotate(new Vector3(0, 0, -1), 360 * Time.deltaTime);
            yield return null;
        }
    }
}
