// Stand-in for Unity's UI controls (UnityEngine.UI): Selectable, Button, Toggle, ToggleGroup, Slider, Dropdown, ScrollRect.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        /// <summary>interactable, and every CanvasGroup above (up to one that ignores parent groups) interactable.</summary>
        public bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g == null || !g.enabled) continue;
                if (!g.interactable) return false;
                if (g.ignoreParentGroups) break;
            }
            return true;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool mIsOn;
        ToggleGroup mGroup;
        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>Joining a group while on turns the group's other toggles off.</summary>
        public ToggleGroup group
        {
            get { return mGroup; }
            set
            {
                mGroup = value;
                if (mIsOn && mGroup != null) mGroup.TurnOffOthers(this);
            }
        }

        /// <summary>A new value raises onValueChanged. In a group, turning on turns the others off first; the last
        /// toggle on stays on unless the group allows switching off.</summary>
        public bool isOn
        {
            get { return mIsOn; }
            set
            {
                if (mIsOn == value) return;
                if (!value && mGroup != null && !mGroup.allowSwitchOff && !mGroup.AnyOtherOn(this)) return;
                mIsOn = value;
                if (value && mGroup != null) mGroup.TurnOffOthers(this);
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;

        // Members: the scene's toggles (active or not) whose group is this one.
        List<Toggle> Members()
        {
            List<Toggle> list = new List<Toggle>();
            foreach (Object o in Engine.SceneObjects(typeof(Toggle), true))
            {
                Toggle t = (Toggle)o;
                if (t.group == this) list.Add(t);
            }
            return list;
        }

        /// <summary>The members that are on, active and enabled.</summary>
        public IEnumerable<Toggle> ActiveToggles()
        {
            return Members().FindAll(t => t.isOn && t.isActiveAndEnabled);
        }


        internal bool AnyOtherOn(Toggle self) { return Members().Exists(t => t != self && t.isOn); }

        internal void TurnOffOthers(Toggle self)
        {
            foreach (Toggle t in Members()) if (t != self) t.isOn = false;
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        float mValue;
        public float minValue = 0.0f;
        public float maxValue = 1.0f;
        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>Clamped to minValue..maxValue; a change raises onValueChanged.</summary>
        public float value
        {
            get { return mValue; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == mValue) return;
                mValue = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public Sprite image;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        int mValue;
        List<OptionData> mOptions = new List<OptionData>();
        public Text captionText;
        public DropdownEvent onValueChanged = new DropdownEvent();

        public List<OptionData> options { get { return mOptions; } set { mOptions = value ?? new List<OptionData>(); } }

        /// <summary>Clamped to the options' indices (0 when there are none); a change shows the option and raises onValueChanged.</summary>
        public int value
        {
            get { return mValue; }
            set
            {
                int v = Mathf.Clamp(value, 0, Mathf.Max(0, mOptions.Count - 1));
                if (v == mValue) return;
                mValue = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }

        public void ClearOptions()
        {
            mOptions.Clear();
            mValue = 0;
            RefreshShownValue();
        }

        public void AddOptions(List<string> texts)
        {
            foreach (string s in texts) mOptions.Add(new OptionData(s));
            RefreshShownValue();
        }

        public void AddOptions(List<OptionData> list)
        {
            mOptions.AddRange(list);
            RefreshShownValue();
        }

        /// <summary>Puts the selected option's text in captionText (when there is one).</summary>
        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = mValue < mOptions.Count ? mOptions[mValue].text : "";
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        float mVertical = 1.0f;
        public RectTransform content;

        /// <summary>0 bottom .. 1 top (clamped); moves content by the part of its height that exceeds this rect's.</summary>
        public float verticalNormalizedPosition
        {
            get { return mVertical; }
            set
            {
                mVertical = Mathf.Clamp01(value);
                RectTransform view = transform as RectTransform;
                if (content == null || view == null) return;
                float range = Mathf.Max(0.0f, content.sizeDelta.y - view.sizeDelta.y);
                content.anchoredPosition = new Vector2(content.anchoredPosition.x, (1.0f - mVertical) * range);
            }
        }
    }
}
