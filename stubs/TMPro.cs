// Stand-in for TextMesh Pro (TMPro): the text components and the input field that the game uses.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { Center }

    public class TMP_Text : Behaviour
    {
        public string text;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
        public TextAlignmentOptions alignment;
        public float fontSize;
        public Color32 color;
    }

    public class TMP_InputField : Behaviour
    {
        public string text = "";
        public bool interactable = true;
        public bool isFocused { get; private set; }
        public void OnSelect(object eventData) { isFocused = true; }
    }
}
