using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// L'image d'un bloc en plein ecran, jusqu'a sa fermeture.
/// </summary>
public class AffichagePleinEcran : MonoBehaviour
{
    public GameObject ecranPleinEcran;
    public Image imagePleinEcran;

    public void afficherImage(AfficheurBlocImageSon inAfficheurBloc)
    {
        imagePleinEcran.sprite = inAfficheurBloc.image.sprite;
        ecranPleinEcran.SetActive(true);
    }

    public void clicFermer()
    {
        ecranPleinEcran.SetActive(false);
    }
}
