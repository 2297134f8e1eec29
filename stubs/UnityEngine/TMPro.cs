// Stand-in for TextMesh Pro (TMPro): text, input field and dropdown components that store their values; no rendering.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";
    }

    public class TMP_InputField : Selectable
    {
        public string text = "";
    }

    public class TMP_Dropdown : Selectable
    {
        public int value;
    }
}
