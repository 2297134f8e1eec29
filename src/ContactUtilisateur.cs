using System;

/// <summary>
/// Coordonnees d'un utilisateur; motDePasse n'est rempli que par le serveur a la creation du
/// compte (mot de passe provisoire).
/// </summary>
[Serializable]
public class ContactUtilisateur
{
    public string prenom = "";
    public string nom = "";
    public string email = "";
    public string telephone = "";
    public string fonction = "";
    public string motDePasse = "";

    /// <summary>
    /// "Prenom Nom".
    /// </summary>
    public string recupNomTexte()
    {
        return (prenom + " " + nom).Trim();
    }
}
