// Stand-in for ProgressBarPro's BarViewSizeAnchors view (DalriRo.ProgressBar): sizes a bar through its anchors along the fill direction.
using UnityEngine;

namespace DalriRo.ProgressBar
{
    public class BarViewSizeAnchors : MonoBehaviour
    {
        public enum FillType { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

        /// <summary>The RectTransform whose anchors show the value; this object's own when unset.</summary>
        public RectTransform bar;
        public FillType fillType = FillType.LeftToRight;
        float mValue;

        public void SetFillType(FillType type)
        {
            fillType = type;
            Show(mValue);
        }

        internal void Show(float value)
        {
            mValue = value;
            UpdateView(value, value);
        }

        /// <summary>Fills the bar from its start to currentValue.</summary>
        public virtual void UpdateView(float currentValue, float targetValue)
        {
            SetPivot(0.0f, currentValue);
        }

        /// <summary>Sets the anchors to span from start to end (0..1) along the fill direction.</summary>
        protected void SetPivot(float start, float end)
        {
            RectTransform rect = bar != null ? bar : (RectTransform)transform;
            Vector2 min = rect.anchorMin, max = rect.anchorMax;
            switch (fillType)
            {
                case FillType.LeftToRight: min.x = start; max.x = end; break;
                case FillType.RightToLeft: min.x = 1.0f - end; max.x = 1.0f - start; break;
                case FillType.BottomToTop: min.y = start; max.y = end; break;
                case FillType.TopToBottom: min.y = 1.0f - end; max.y = 1.0f - start; break;
            }
            rect.anchorMin = min;
            rect.anchorMax = max;
        }
    }
}
