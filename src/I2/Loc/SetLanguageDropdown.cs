/*
 * Turns a UI Dropdown into a language picker. On enable it lists the languages from
 * GetAllLanguages and selects the current one. It also hooks value changes, so picking an option
 * sets CurrentLanguage to that option's text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/SetLanguage Dropdown")]
	public class SetLanguageDropdown : MonoBehaviour 
	{
		void OnEnable()
		{
			var dropdown = GetComponent<Dropdown>();
			if (!dropdown)
				return;

			string currentLanguage = LocalizationManager.CurrentLanguage;
			// With no sources loaded, UpdateSources runs first so the language list is built from
			// loaded sources.
			if (LocalizationManager.Sources.Count==0)
				LocalizationManager.UpdateSources();

			var langList = LocalizationManager.GetAllLanguages(true);
			dropdown.ClearOptions();
			dropdown.AddOptions( langList );
			// IndexOf gives -1 when the current language is not in the list; the dropdown clamps
			// it to the first option.
			dropdown.value = langList.IndexOf(currentLanguage);
			// Removing the listener before adding it keeps one listener even when OnEnable runs
			// several times.
			dropdown.onValueChanged.RemoveListener(OnValueChanged);
			dropdown.onValueChanged.AddListener(OnValueChanged);
		}

		void OnValueChanged(int index)
		{
			var dropdown = GetComponent<Dropdown>();

			if (index<0)
			{
				index = 0;
				dropdown.value = index;
			}

			LocalizationManager.CurrentLanguage = dropdown.options[index].text;
		}	

	}
}
