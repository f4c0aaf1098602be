// Stand-in for TextMeshPro: text components that hold their text, and a dropdown that holds its
// options and value.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TMPro
{
    [RequireComponent(typeof(RectTransform))]
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_Dropdown : MonoBehaviour
    {
        public List<OptionData> options = new();
        /// <summary>
        /// A plain field in this stub; in TextMeshPro, setting value also refreshes the shown
        /// caption and raises onValueChanged.
        /// </summary>
        public int value;
        public TMP_Text captionText;

        public void ClearOptions() => options.Clear();

        public void AddOptions(List<string> newOptions) => options.AddRange(newOptions.Select(o => new OptionData { text = o }));

        public void RefreshShownValue()
        {
            if (captionText)
            {
                captionText.text = options[value].text;
            }
        }

        [System.Serializable]
        public class OptionData
        {
            public string text = "";
        }
    }
}
