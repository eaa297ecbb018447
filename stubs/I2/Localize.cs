// Stand-in for I2 Localization's Localize component (I2.Loc): puts its term's translation into the text on its object.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        public string mTerm;

        /// <summary>Setting the term relocalizes at once.</summary>
        public string Term
        {
            get { return mTerm; }
            set
            {
                mTerm = value;
                OnLocalize(true);
            }
        }

        void OnEnable()
        {
            OnLocalize();
        }

        /// <summary>Sets the TMP_Text (else the UI Text) on this object to the term's translation with its {[NAME]} parameters applied;
        /// a disabled or inactive one waits for OnEnable unless Force.</summary>
        public void OnLocalize(bool Force = false)
        {
            if ((!Force && !isActiveAndEnabled) || string.IsNullOrEmpty(mTerm)) return;
            string text = LocalizationManager.GetTermTranslation(mTerm, LocalizationManager.IsRight2Left, 0, false);
            LocalizationManager.ApplyLocalizationParams(ref text, gameObject);
            TMP_Text tmp = GetComponent<TMP_Text>();
            if (tmp != null)
            {
                tmp.text = text;
                return;
            }
            Text ui = GetComponent<Text>();
            if (ui != null) ui.text = text;
        }
    }
}
