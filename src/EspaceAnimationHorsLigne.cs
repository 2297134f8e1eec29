using UnityEngine;

/// <summary>
/// Espace des animations telechargees sur l'appareil.
/// </summary>
public class EspaceAnimationHorsLigne : MonoBehaviour
{
    /// <summary>
    /// Vrai quand l'espace de jeu s'ouvre sur les animations deja telechargees (jouer) plutot que
    /// le catalogue (choisir).
    /// </summary>
    public static bool afficherAnimationDejaTelechargee = false;
}
