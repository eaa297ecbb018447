// Stand-in for TextMesh Pro (TMPro): TMP_Text, TextMeshProUGUI, TextMeshPro, TMP_TextInfo, TextAlignmentOptions.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft, Center }

    public class TMP_TextInfo
    {
        public int characterCount;
    }

    /// <summary>A UI Graphic (so GetComponent&lt;Graphic&gt; finds it) holding text; nothing is drawn.</summary>
    public class TMP_Text : MaskableGraphic
    {
        static readonly Regex sTags = new Regex("</?[A-Za-z#][^<>]*>");
        string mText = "";
        TMP_TextInfo mTextInfo = new TMP_TextInfo();

        public float fontSize = 36.0f;
        public TextAlignmentOptions alignment;
        public int maxVisibleCharacters = 99999;

        public string text { get { return mText; } set { mText = value ?? ""; } }

        public float alpha
        {
            get { return color.a; }
            set
            {
                Color c = color;
                c.a = value;
                color = c;
            }
        }

        /// <summary>The layout of the text as it was last rebuilt (reading it rebuilds it, as a drawn frame would).</summary>
        public TMP_TextInfo textInfo
        {
            get
            {
                ForceMeshUpdate();
                return mTextInfo;
            }
        }

        /// <summary>Rebuilds textInfo: characterCount = characters of the text, rich-text tags left out.</summary>
        public void ForceMeshUpdate() { mTextInfo.characterCount = sTags.Replace(mText, "").Length; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
