// Stand-in for Unity's UI (UnityEngine.UI): components that store their values (an input field calls its change listeners); no rendering.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        string texte = "";
        public string text { get => texte; set => texte = value ?? ""; }
        public Font font;
        public int fontSize = 14, resizeTextMinSize = 10, resizeTextMaxSize = 40;
        public bool resizeTextForBestFit;
        TextGenerator generateur;
        public TextGenerator cachedTextGenerator => generateur ??= new TextGenerator();
        public TextGenerationSettings GetGenerationSettings(Vector2 extents) => new TextGenerationSettings
        {
            fontSize = fontSize, resizeTextForBestFit = resizeTextForBestFit, resizeTextMinSize = resizeTextMinSize,
            resizeTextMaxSize = resizeTextMaxSize, generationExtents = extents, scaleFactor = 1
        };
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
    }

    public class Toggle : Selectable
    {
        /// <summary>
        /// Setting isOn calls no listeners here, unlike Unity's Toggle, which fires onValueChanged.
        /// </summary>
        public bool isOn;
    }

    public class InputField : Selectable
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

    public class Dropdown : Selectable
    {
        public class OptionData { public string text; }
        int valeur;
        public List<OptionData> options = new List<OptionData>();
        /// <summary>Kept within the options when there are some (as Unity does); a blank placeholder's dropdown has none and keeps what is set.</summary>
        public int value
        {
            // Setting value fires no event here, whereas Unity's Dropdown calls its onValueChanged
            // listeners.
            get => valeur;
            set => valeur = options.Count > 0 ? Math.Clamp(value, 0, options.Count - 1) : value;
        }
        public void ClearOptions() { options.Clear(); valeur = 0; }
        public void AddOptions(List<string> noms) { foreach (string n in noms) options.Add(new OptionData { text = n }); }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100), spacing;
        public int constraintCount = 2;
    }
}
