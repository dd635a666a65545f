using System;
using UnityEngine;
using I2.Loc;
#if UNITY_5_3 || UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif

/// <summary>
/// Simple function to be called from the click events that will set the language to the one with the given code.
/// </summary>
[AddComponentMenu("I2/Localization/CustomSetLanguage Button")]
public class CustomSetLanguage : MonoBehaviour
{
    public string _Language;

    public event Action LanguageChanged;

    void OnClick()
	{
		ApplyLanguage();
	}

	public void ApplyLanguage()
	{
        if (LocalizationManager.HasLanguage(_Language))
        {
            LocalizationManager.CurrentLanguage = _Language;

            if(LanguageChanged != null)
                LanguageChanged();
        }
	}
}
