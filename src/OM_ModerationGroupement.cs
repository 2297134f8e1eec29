using UnityEngine;

/// <summary>
/// Moderation d'un groupement.
/// </summary>
public class OM_ModerationGroupement : MonoBehaviour
{
    /// <summary>
    /// Vrai quand le choix des etablissements est ouvert pour definir les membres du groupement.
    /// </summary>
    public static bool definitionModGroupe = false;
}
