// Stand-in for Unity's UI graphics (UnityEngine.UI): Graphic, MaskableGraphic, Image, Text.
using System.Collections;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        Color mColor = Color.white;
        Coroutine mFade;

        public virtual Color color { get { return mColor; } set { mColor = value; } }
        public Material material { get; set; }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>Fades color's alpha to alpha over duration seconds (unscaled time when ignoreTimeScale), a step each frame.
        /// A new fade replaces a running one; no duration, or an inactive object, sets the alpha at once.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            if (mFade != null) StopCoroutine(mFade);
            mFade = null;
            if (duration <= 0.0f || !gameObject.activeInHierarchy) SetAlpha(alpha);
            else mFade = StartCoroutine(Fade(color.a, alpha, duration, ignoreTimeScale));
        }

        IEnumerator Fade(float from, float to, float duration, bool ignoreTimeScale)
        {
            for (float t = 0.0f; t < duration; )
            {
                yield return null;
                t += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                SetAlpha(Mathf.Lerp(from, to, t / duration));
            }
            mFade = null;
        }

        void SetAlpha(float a)
        {
            Color c = color;
            c.a = a;
            color = c;
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        float mFillAmount = 1.0f;

        public Sprite sprite;
        public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
    }

    public class Text : MaskableGraphic
    {
        string mText = "";

        public Font font;
        public string text { get { return mText; } set { mText = value ?? ""; } }
    }
}
