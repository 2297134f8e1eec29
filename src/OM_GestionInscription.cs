using UnityEngine;

/// <summary>
/// Traitement des demandes d'inscription.
/// </summary>
public class OM_GestionInscription : MonoBehaviour
{
    /// <summary>
    /// La demande d'inscription en cours de traitement (null si aucune).
    /// </summary>
    public static Utilisateur demandeInscriptionEnTraitement = null;
}
