using UnityEngine;

/// <summary>
/// Etat du module de connexion : la session, l'etablissement traite et la derniere reponse du serveur.
/// </summary>
public class InfoMC : MonoBehaviour
{
    /// <summary>
    /// Vrai pour une session hors ligne : rien n'est demande au serveur.
    /// </summary>
    public static bool sessionHorsLigne = false;
    public static Etablissement ETABLISSEMENT = null;
    public static string retourServer = "";
    public static string emailExistDeja = "";
}
