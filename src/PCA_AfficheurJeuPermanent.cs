using UnityEngine;

/// <summary>
/// Un jeu permanent dans la creation d'animation.
/// </summary>
public class PCA_AfficheurJeuPermanent : MonoBehaviour
{
    public static bool enCreationAnimationAleatoire = false;
}
