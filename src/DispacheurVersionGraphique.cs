using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Affiche la version graphique (theme) de l'etablissement dans la scene : typos, couleurs et
/// objets graphiques; garde le popup de chargement ouvert jusqu'a ce que la scene l'ait demande.
/// </summary>
public class DispacheurVersionGraphique : MonoBehaviour
{
    // typos et couleurs de la version graphique chargee
    public static List<Font> listTypo = new List<Font>();
    public static List<Color> listCouleurVersionGraphique = new List<Color>();

    /// <summary>
    /// Objets de la version graphique, nommes categorie + numero ("FondBloc0", "PictoSonDispo2"...).
    /// </summary>
    public List<GameObject> listObjetVersionGraphique = new List<GameObject>();

    public PopupChargement popupChargement;

    private bool affichageTermine = false;
    private bool attendreFinChargement = false;

    void Start()
    {
        // la version graphique n'a que des donnees deja chargees a appliquer
        affichageTermine = true;
        if (!attendreFinChargement)
        {
            retirerPopupChargement();
        }
    }

    /// <summary>
    /// Le popup de chargement reste ouvert apres l'affichage, jusqu'a retirerPopupChargement.
    /// </summary>
    public void demandeAttendreFinDeChargementAvantFadeOutPopup()
    {
        attendreFinChargement = true;
        popupChargement.Open();
    }

    public IEnumerator attendreAffichageVersionGraphiqueTermine()
    {
        while (!affichageTermine)
        {
            yield return null;
        }
    }

    public void retirerPopupChargement()
    {
        popupChargement.ClosePanel();
    }

    /// <summary>
    /// Place sur le support l'objet inCategorie + inPointer de la version graphique, a la place de
    /// celui de meme categorie qui y etait; null si la version graphique n'en a pas.
    /// </summary>
    public GameObject affichageObjetSurSupportAvecSuppressionAncienObjet(string inCategorie, int inPointer, Transform inSupport)
    {
        GameObject modele = listObjetVersionGraphique.Find(o => o != null && o.name == inCategorie + inPointer.ToString());
        if (modele == null)
        {
            return null;
        }
        foreach (Transform enfant in inSupport)
        {
            if (enfant.gameObject.name == inCategorie)
            {
                Destroy(enfant.gameObject);
            }
        }
        GameObject nouvelObjet = Instantiate(modele, inSupport);
        nouvelObjet.name = inCategorie;
        nouvelObjet.SetActive(true);
        return nouvelObjet;
    }
}
