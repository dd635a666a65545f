/*
 * Keeps a per-object list of named parameter values and returns them through GetParameterValue.
 * SetParameterValue updates the first entry with that name or appends a new one. By default it
 * then asks any Localize component on the same GameObject to refresh.
 */
using System;
using System.Collections.Generic;
 
using UnityEngine;
using UnityEngine.Events;


namespace I2.Loc
{
	public class LocalizationParamsManager : MonoBehaviour, ILocalizationParamsManager
	{
		[Serializable]
		public struct ParamValue
		{
			public string Name;
			public string Value;
		}

		[SerializeField]
		public List<ParamValue> _Params = new List<ParamValue>();

        public string GetParameterValue( string ParamName )
        {
	        // Returns the first match by name. Returns null when the list is null or no entry has
	        // that name.
	        if (_Params!=null)
	        for (int i=0, imax=_Params.Count; i<imax; ++i)
		        if (_Params[i].Name==ParamName)
			        return _Params[i].Value;

            return null;
        }

        public void SetParameterValue(string ParamName, string ParamValue, bool localize=true)
        {
            bool found = false;
            for (int i = 0, imax = _Params.Count; i < imax; ++i)
                if (_Params[i].Name == ParamName)
                {
                    var param = _Params[i];
                    param.Value = ParamValue;
                    // ParamValue is a struct, so the edited copy must be written back into the
                    // list or the change is lost.
                    _Params[i] = param;
                    found = true;
                    break;
                }

            if (!found)
                _Params.Add(new ParamValue { Name = ParamName, Value=ParamValue});

            if ( localize )
                OnLocalize();
        }

		public void OnLocalize()
		{
			// Check if there is a Localize component attached to the GameObject
			Localize Loc = GetComponent<Localize>();
			// Without a Localize component on the same GameObject, a set value is only stored.
			if ( Loc != null )
				Loc.OnLocalize( true );
		}
	}
}
