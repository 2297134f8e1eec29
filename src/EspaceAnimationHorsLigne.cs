using UnityEngine;

/// <summary>
/// Espace des animations telechargees sur l'appareil.
/// </summary>
public class EspaceAnimationHorsLigne : MonoBehaviour
{
    /// <summary>
    /// Vrai quand le catalogue s'ouvre sur les animations deja telechargees (jouer) plutot que
    /// sur tout le catalogue (choisir).
    /// </summary>
    public static bool afficherAnimationDejaTelechargee = false;
}
