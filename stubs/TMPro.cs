// Stand-in for the TextMesh Pro package: text components keep their text and look; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { Center = 4 }

    public class TMP_Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public float fontSize = 36f;
        public TextAlignmentOptions alignment;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
