/*
 * Switches LocalizationManager to _Language on click or via ApplyLanguage. It does so only if
 * HasLanguage accepts that name; otherwise nothing changes.
 */
using UnityEngine;

namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/SetLanguage Button")]
	public class SetLanguage : MonoBehaviour
	{
		public string _Language;

		void OnClick()
		{
			ApplyLanguage();
		}
		
		public void ApplyLanguage() 
		{ 
			if (LocalizationManager.HasLanguage(_Language, true, true, true))
				LocalizationManager.CurrentLanguage = _Language;
		}	
	}
}
