using UnityEngine;

/// <summary>
/// Changement du mot de passe d'un utilisateur (ajoute par Mc_SignerCGS, qui ne l'appelle pas).
/// </summary>
public class Mc_ModifierMdpUtilisateurBDD : MonoBehaviour
{
}
