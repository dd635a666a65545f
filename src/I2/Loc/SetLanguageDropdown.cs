/*
 * Fills a UI Dropdown with the manager's language names on each enable and selects the current
 * language. When the user picks another option, it switches to that language.
 */
using UnityEngine;

namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/SetLanguage Dropdown")]
	public class SetLanguageDropdown : MonoBehaviour
	{
		// Use this for initialization
		void OnEnable() 
		{
			UnityEngine.UI.Dropdown dropdown = GetComponent<UnityEngine.UI.Dropdown>();
			if (dropdown == null)
				return;

			string CurrentLanguage = LocalizationManager.CurrentLanguage;
			// Sources are loaded first if none are, so GetAllLanguages has something to read.
			if (LocalizationManager.Sources.Count == 0) 
				LocalizationManager.UpdateSources();
			var languages = LocalizationManager.GetAllLanguages(true);

			dropdown.ClearOptions();
			dropdown.AddOptions(languages);
			// IndexOf returns -1 when the current language is not in the list.
			dropdown.value = languages.IndexOf( CurrentLanguage );
			// Removing before adding keeps repeated enables from attaching the handler more than
			// once.
			dropdown.onValueChanged.RemoveListener(OnValueChanged);
			dropdown.onValueChanged.AddListener(OnValueChanged);
		}

		void OnValueChanged( int index )
		{
			UnityEngine.UI.Dropdown dropdown = GetComponent<UnityEngine.UI.Dropdown>();
			// A negative index is reset to 0, selecting the first listed language.
			if (index < 0)
			{
				index = 0;
				dropdown.value = index;
			}
			
			LocalizationManager.CurrentLanguage = dropdown.options[index].text;
		}
	}
}
