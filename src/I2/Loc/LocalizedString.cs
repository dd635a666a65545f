/*
 * Holds a term plus right-to-left settings and converts implicitly to and from string. A field can
 * therefore be assigned a term and read as translated text. Each ToString call translates afresh
 * and then applies parameters.
 */
using System;

namespace I2.Loc
{
	using UnityEngine;

	[System.Serializable]
	public struct LocalizedString
	{
		public string mTerm;
		public bool   mRTL_IgnoreArabicFix;
		public int	  mRTL_MaxLineLength;
		public bool   mRTL_ConvertNumbers;

		public static implicit operator string(LocalizedString s) { return s.ToString(); }
		
		public static implicit operator LocalizedString(string term)
		{
			var newStr = new LocalizedString();
			newStr.mTerm = term;
			return newStr;
		}
		
		public override string ToString()
		{
			// Both flags are negated, so default field values pass true for the RTL fix and true
			// for ignoring numbers.
			string trans = I2.Loc.LocalizationManager.GetTermTranslation (mTerm, !mRTL_IgnoreArabicFix, mRTL_MaxLineLength, !mRTL_ConvertNumbers);
			I2.Loc.LocalizationManager.ApplyLocalizationParams (ref trans, null);
			return trans;
		}
	}
}
