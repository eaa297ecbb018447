/*
 * Wraps a term name so it can be used wherever a string is expected. Each conversion to string
 * translates the term through LocalizationManager and then applies localization parameters.
 */
using System;
using UnityEngine;

namespace I2.Loc
{
	[Serializable]
	public struct LocalizedString
	{
		public string mTerm;
		public bool mRTL_IgnoreArabicFix;
		public int  mRTL_MaxLineLength;
		public bool mRTL_ConvertNumbers;

		public static implicit operator string(LocalizedString s)
		{
			return s.ToString();
		}

		public static implicit operator LocalizedString( string term )
		{
			// Only the term is set; the RTL fields keep their defaults of false and 0.
			return new LocalizedString { mTerm = term };
		}

		public override string ToString ()
		{
			string translation = LocalizationManager.GetTermTranslation ( mTerm, !mRTL_IgnoreArabicFix, mRTL_MaxLineLength, !mRTL_ConvertNumbers );
			LocalizationManager.ApplyLocalizationParams(ref translation, null);
			return translation;
		}
	}
}
