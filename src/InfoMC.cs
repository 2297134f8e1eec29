using UnityEngine;

/// <summary>
/// Etat du module de connexion : l'etablissement traite et la derniere reponse du serveur.
/// </summary>
public class InfoMC : MonoBehaviour
{
    public static Etablissement ETABLISSEMENT = null;
    public static string retourServer = "";
    public static string emailExistDeja = "";
}
