using UnityEngine;

/// <summary>
/// Tickets du compte.
/// </summary>
public class Ti_VoirTicketCompte : MonoBehaviour
{
    /// <summary>
    /// Vrai quand l'ecran doit s'ouvrir sur une nouvelle question a Pelradex.
    /// </summary>
    public static bool poserQuestionAwivy = false;
}
