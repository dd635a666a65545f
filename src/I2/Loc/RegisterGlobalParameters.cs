/*
 * While enabled, registers itself in the manager's global list of parameter providers and
 * relocalizes everything when first added. It removes itself on disable. Its lookup returns null
 * unless a subclass overrides it.
 */
using System;
using System.Collections.Generic;

namespace I2.Loc
{
	using UnityEngine;

	public class RegisterGlobalParameters : MonoBehaviour, ILocalizationParamsManager
	{
		public virtual void OnEnable()
		{
			if (!LocalizationManager.ParamManagers.Contains(this))
			{
				LocalizationManager.ParamManagers.Add(this);
				LocalizationManager.LocalizeAll(true);
			}
		}
		
		public virtual void OnDisable()
		{
			LocalizationManager.ParamManagers.Remove(this);
		}
		
		public virtual string GetParameterValue(string ParamName)
		{
			return null;
		}
	}
}
