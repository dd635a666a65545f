/*
 * On Start, enables culture-info changing in the localization manager.
 */
namespace I2.Loc
{
	using UnityEngine;

	public class AutoChangeCultureInfo : MonoBehaviour 
	{
		// Use this for initialization
		public void Start() 
		{
            LocalizationManager.EnableChangingCultureInfo( true );
		}
	}
}
