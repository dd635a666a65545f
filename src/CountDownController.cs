using System.Collections;
using TMPro;
using UnityEngine;

public class CountDownController : CustomMonoBehaviour
{
    [Space]
    [SerializeField]
    private TextMeshProUGUI countDownText;

    private static CountDownController instance;

    public static CountDownController Instance => instance;

    private void Awake()
    {
        if (instance)
        {
            return;
        }
        instance = this;

        countDownText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows 3, 2, 1 for a second each in game time, so a pause also holds the countdown.
    /// </summary>
    public IEnumerator CountDownCoroutine()
    {
        countDownText.gameObject.SetActive(true);
        for (int i = 3; i > 0; i--)
        {
            countDownText.text = i.ToString();
            yield return WaitForSecondsCoroutine(1f);
        }
        countDownText.gameObject.SetActive(false);
    }
}
