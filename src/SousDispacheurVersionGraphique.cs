using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Un element colorable de la version graphique (texte ou image de son objet).
/// </summary>
public class SousDispacheurVersionGraphique : MonoBehaviour
{
    /// <summary>
    /// Donne a l'element la couleur inPointer de la version graphique; un numero hors liste ne
    /// change rien.
    /// </summary>
    public void clicChangerCouleur(int inPointer)
    {
        if (inPointer >= 0 && inPointer < DispacheurVersionGraphique.listCouleurVersionGraphique.Count)
        {
            GetComponent<Graphic>().color = DispacheurVersionGraphique.listCouleurVersionGraphique[inPointer];
        }
    }
}
