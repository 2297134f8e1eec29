using System;

/// <summary>
/// Ce qu'envoie l'ecran de connexion : l'email, le mot de passe et le nouveau mot de passe.
/// </summary>
[Serializable]
public class Mc_ObjetLogin
{
    public string email = "";
    public string motDePasse = "";
    public string nouveauMotDePasse = "";

    public Mc_ObjetLogin(string inEmail, string inMotDePasse, string inNouveauMotDePasse)
    {
        email = inEmail;
        motDePasse = inMotDePasse;
        nouveauMotDePasse = inNouveauMotDePasse;
    }
}
