using UnityEngine;

/// <summary>
/// Etat du catalogue d'animations.
/// </summary>
public class InfoCA : MonoBehaviour
{
    /// <summary>
    /// Vrai quand le catalogue montre l'historique des animations jouees.
    /// </summary>
    public static bool dansHistorique = false;
}
