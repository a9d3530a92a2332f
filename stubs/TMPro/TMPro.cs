// Stand-in for TextMesh Pro (TMPro): the text and dropdown members that the scripts use.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text;
        public float fontSize = 36, lineSpacing;
    }

    public class TextMeshProUGUI : TMP_Text { }

    // A new value fires the change event; one out of range is clamped, as TMP does.
    public class TMP_Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text;

            public OptionData(string text) => this.text = text;
        }

        public List<OptionData> options = new List<OptionData>();
        public readonly UnityEvent<int> onValueChanged = new UnityEvent<int>();
        int current;

        public int value
        {
            get => current;
            set
            {
                value = Math.Clamp(value, 0, options.Count - 1);
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
