// Stand-in for TextMesh Pro (TMPro): text, input field and dropdown components that store their values; no rendering.
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";
    }

    public class TMP_InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        OnChangeEvent changement;
        string texte = "";
        public OnChangeEvent onValueChanged => UnityEventBase.De(ref changement, this);
        public string text
        {
            get => texte;
            set { value = value ?? ""; if (texte == value) return; texte = value; onValueChanged.Invoke(value); }
        }
    }

    public class TMP_Dropdown : Selectable
    {
        public class DropdownEvent : UnityEvent<int> { }
        DropdownEvent changement;
        int valeur;
        public DropdownEvent onValueChanged => UnityEventBase.De(ref changement, this);
        public int value { get => valeur; set { if (valeur == value) return; valeur = value; onValueChanged.Invoke(value); } }
    }
}
