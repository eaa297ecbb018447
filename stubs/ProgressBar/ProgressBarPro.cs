// Stand-in for the ProgressBarPro component (DalriRo.ProgressBar): a value 0..1 shown by the bar views under it.
using UnityEngine;

namespace DalriRo.ProgressBar
{
    public class ProgressBarPro : MonoBehaviour
    {
        [SerializeField] float mValue;

        public float Value { get { return mValue; } set { SetValue(value); } }

        /// <summary>Clamps to 0..1 and shows the value in every BarViewSizeAnchors under this object.</summary>
        public void SetValue(float value)
        {
            mValue = Mathf.Clamp01(value);
            foreach (BarViewSizeAnchors view in GetComponentsInChildren<BarViewSizeAnchors>(true)) view.Show(mValue);
        }
    }
}
