using UnityEngine;

/// <summary>
/// Accueil de l'administration d'un groupement.
/// </summary>
public class AG_AccueilAdminGroupement : MonoBehaviour
{
    /// <summary>
    /// Vrai tant que l'utilisateur administre son groupement.
    /// </summary>
    public static bool adminGroupementEnCours = false;
}
