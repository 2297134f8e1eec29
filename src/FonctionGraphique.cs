using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Aides graphiques partagees : couleurs et transparence des images, tailles des cellules d'une
/// grille, recadrage d'une image.
/// </summary>
public class FonctionGraphique : MonoBehaviour
{
    /// <summary>
    /// Met la transparence inAlpha (0 a 1) aux images de l'objet et de ses enfants.
    /// </summary>
    public static void modifTransparenceImageObjetEtEnfant(GameObject inObjet, float inAlpha)
    {
        foreach (Image localImage in inObjet.GetComponentsInChildren<Image>(true))
        {
            Color localCouleur = localImage.color;
            localCouleur.a = inAlpha;
            localImage.color = localCouleur;
        }
    }

    /// <summary>
    /// Colore les images de l'objet et de ses enfants; faux s'il n'y en a aucune.
    /// </summary>
    public static bool modifCouleurImageObjetEtEnfant(GameObject inObjet, Color inCouleur)
    {
        Image[] listImage = inObjet.GetComponentsInChildren<Image>(true);
        foreach (Image localImage in listImage)
        {
            localImage.color = inCouleur;
        }
        return listImage.Length > 0;
    }

    /// <summary>
    /// Donne a l'objet la place et la taille d'un autre.
    /// </summary>
    public static void scaleObjetSurUnAutre(GameObject inObjet, RectTransform inModele)
    {
        RectTransform localRect = inObjet.GetComponent<RectTransform>();
        localRect.anchorMin = inModele.anchorMin;
        localRect.anchorMax = inModele.anchorMax;
        localRect.anchoredPosition = inModele.anchoredPosition;
        localRect.sizeDelta = inModele.sizeDelta;
    }

    /// <summary>
    /// Taille l'image a la proportion de son sprite pour qu'elle couvre tout le fond (le surplus est
    /// coupe par le masque du fond).
    /// </summary>
    public static void cropImageSurFond(Vector2 inTailleFond, Image inImage)
    {
        float ratioSprite = inImage.sprite.rect.width / inImage.sprite.rect.height;
        if (inTailleFond.x / inTailleFond.y > ratioSprite)
        {
            inImage.rectTransform.sizeDelta = new Vector2(inTailleFond.x, inTailleFond.x / ratioSprite);
        }
        else
        {
            inImage.rectTransform.sizeDelta = new Vector2(inTailleFond.y * ratioSprite, inTailleFond.y);
        }
    }

    /// <summary>
    /// Taille des cellules pour inNbElement elements dans la vue : autant de colonnes que la
    /// grille en permet (constraintCount) et assez de lignes; des cellules carrees si inCarre.
    /// </summary>
    public static Vector2 recupRedimensionnementCelluleDansScrollViewVsNbElement(RectTransform inScroll, GridLayoutGroup inGrille, int inNbElement, bool inCarre = false)
    {
        int nbColonne = System.Math.Max(1, System.Math.Min(inNbElement, inGrille.constraintCount));
        int nbLigne = System.Math.Max(1, (inNbElement + nbColonne - 1) / nbColonne);
        return recupRedimensionnementCelluleDansScrollViewVsNbLigneEtNbColonne(inScroll, inGrille, nbLigne, nbColonne, inCarre);
    }

    /// <summary>
    /// Taille des cellules pour que inNbLigne lignes de inNbColonne cellules, espacements compris,
    /// remplissent la vue; des cellules carrees (le plus petit cote) si inCarre.
    /// </summary>
    public static Vector2 recupRedimensionnementCelluleDansScrollViewVsNbLigneEtNbColonne(RectTransform inScroll, GridLayoutGroup inGrille, int inNbLigne, int inNbColonne, bool inCarre)
    {
        Vector2 taille = new Vector2(
            (inScroll.rect.width - inGrille.spacing.x * (inNbColonne - 1)) / inNbColonne,
            (inScroll.rect.height - inGrille.spacing.y * (inNbLigne - 1)) / inNbLigne);
        if (inCarre)
        {
            float cote = System.Math.Min(taille.x, taille.y);
            taille = new Vector2(cote, cote);
        }
        return taille;
    }
}
