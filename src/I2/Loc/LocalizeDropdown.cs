/*
 * Fills a UI Dropdown on the same GameObject with one translated option per term, in list order.
 * It listens to the manager's localize event from Start until OnDestroy and also refreshes on
 * enable. Each refresh is skipped while the component or object is inactive or no language is set.
 */
using UnityEngine;
using System.Collections.Generic;
 
namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/Localize Dropdown")]
	public class LocalizeDropdown : MonoBehaviour
	{
		public List<string> _Terms = new List<string>();
		
		public void Start()
		{
			LocalizationManager.OnLocalizeEvent += OnLocalize;
			OnLocalize();
		}
		
		public void OnDestroy()
		{
			LocalizationManager.OnLocalizeEvent -= OnLocalize;
		}
		
		void OnEnable()
		{
			OnLocalize();
		}
		
		//---[ OnLocalize ]-------------------------------------------
		
		public void OnLocalize()
		{
			if (!enabled || gameObject==null || !gameObject.activeInHierarchy)
				return;
			
			if (string.IsNullOrEmpty(LocalizationManager.CurrentLanguage ))
				return;
			
			UpdateLocalization();
		}

		public void UpdateLocalization()
		{
			UnityEngine.UI.Dropdown cmp = GetComponent<UnityEngine.UI.Dropdown>();
            if (cmp == null)
                return;

            // Options are rebuilt from scratch, so any options set elsewhere are replaced.
            // RefreshShownValue then updates the caption.
            cmp.options.Clear();
			foreach (string term in _Terms)
			{
				string trans = LocalizationManager.GetTermTranslation( term );
				cmp.options.Add(new UnityEngine.UI.Dropdown.OptionData(trans));
			}

            cmp.RefreshShownValue();
        }
    }
}
