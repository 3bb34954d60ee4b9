// Stand-in for TextMesh Pro: text components that keep their text, colour, size, alignment and
// visible-character count; textInfo counts the characters of the text.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { Center }

    public class TMP_TextInfo
    {
        public int characterCount;
    }

    public class TMP_Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
        public float fontSize = 36;
        public TextAlignmentOptions alignment;
        public int maxVisibleCharacters = 99999;
        public TMP_TextInfo textInfo = new TMP_TextInfo();
        public void ForceMeshUpdate() => textInfo.characterCount = text?.Length ?? 0;
    }

    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }
}
