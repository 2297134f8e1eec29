using UnityEngine;

/// <summary>
/// Editeur en jeu de la mise en forme d'un bloc affiche (son extension graphique numero
/// pointerBloc).
/// </summary>
public class EG_EditBlocImageSon : MonoBehaviour
{
    public int pointerBloc = -1;
    public AfficheurBlocImageSon afficheurBloc;
    public DispacheurVersionGraphique dispacheurVersionGraphique;

    public void init(int inPointerBloc, AfficheurBlocImageSon inAfficheurBloc, DispacheurVersionGraphique inDispacheurVersionGraphique)
    {
        pointerBloc = inPointerBloc;
        afficheurBloc = inAfficheurBloc;
        dispacheurVersionGraphique = inDispacheurVersionGraphique;
        gameObject.SetActive(true);
    }
}
