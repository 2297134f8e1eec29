using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Image a bouts arrondis : le masque arrondi prend la proportion du sprite affiche, dans la place
/// de l'objet.
/// </summary>
public class GA_AffichageImageAvecBoutArrondi : MonoBehaviour
{
    public Image aspectRatioMask;
    public Image imageAffichee;

    public void scaleMaskToSprite()
    {
        if (imageAffichee.sprite == null)
        {
            return;
        }
        Vector2 tailleMax = ((RectTransform)transform).sizeDelta;
        float ratioSprite = imageAffichee.sprite.rect.width / imageAffichee.sprite.rect.height;
        if (tailleMax.x / tailleMax.y > ratioSprite)
        {
            aspectRatioMask.rectTransform.sizeDelta = new Vector2(tailleMax.y * ratioSprite, tailleMax.y);
        }
        else
        {
            aspectRatioMask.rectTransform.sizeDelta = new Vector2(tailleMax.x, tailleMax.x / ratioSprite);
        }
    }
}
