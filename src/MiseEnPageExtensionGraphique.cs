using System;
using UnityEngine;

/// <summary>
/// Placement d'un element d'un bloc (position et taille), applique seulement quand il est actif.
/// </summary>
[Serializable]
public class MiseEnPageExtensionGraphique
{
    public bool active = false;
    public Vector2 position;
    public Vector2 taille;

    public void modifRectTransfom(RectTransform inRectTransform)
    {
        inRectTransform.anchoredPosition = position;
        inRectTransform.sizeDelta = taille;
    }
}
