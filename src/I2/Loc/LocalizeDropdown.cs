/*
 * Fills a UI Dropdown with the translations of the terms in _Terms, in list order. It rebuilds the
 * options on Start, on every LocalizationManager localize event and on re-enable. Start subscribes
 * to the event and OnDestroy unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine.UI;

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

		private void OnEnable()
		{
			OnLocalize();
		}

		public void OnLocalize()
		{
			// Inactive objects are skipped here; OnEnable calls this again when they become
			// active.
			if( !enabled || !gameObject || !gameObject.activeInHierarchy)
				return;

			if (string.IsNullOrEmpty( LocalizationManager.CurrentLanguage))
				return;
			
			UpdateLocalization();
		}

		public void UpdateLocalization()
		{
			var dropdown = GetComponent<Dropdown>();
			if (!dropdown)
				return;

			// dropdown.value is left untouched, so the selection keeps its index into _Terms while
			// the texts change.
			dropdown.options.Clear();

			foreach (string key in _Terms)
			{
				string translatedKey = LocalizationManager.GetTermTranslation(key);
				dropdown.options.Add(new Dropdown.OptionData(translatedKey));
			}

			dropdown.RefreshShownValue();
		}
	}
}
