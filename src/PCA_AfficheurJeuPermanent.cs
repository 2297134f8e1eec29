using UnityEngine;

/// <summary>
/// Tuile d'un jeu permanent dans la creation d'animation.
/// </summary>
public class PCA_AfficheurJeuPermanent : MonoBehaviour
{
    /// <summary>
    /// Vrai pendant la creation d'une animation aleatoire a partir d'un jeu permanent.
    /// </summary>
    public static bool enCreationAnimationAleatoire = false;
}
