using UnityEngine;

/// <summary>
/// Etat de l'espace utilisateur : le compte et les droits gardes pour la session.
/// </summary>
public class InfoEU : MonoBehaviour
{
    public static EspaceUtilisateurHorsLigne espaceUtilisateur = new EspaceUtilisateurHorsLigne();
}
