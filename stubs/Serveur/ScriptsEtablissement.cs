// Stands in for the server scripts of accounts, establishments, tickets and e-mails, and for the family portal's save script: a mail is stored in the table mails_envoyes, never sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Primitives;

public static partial class ServeurStandIn
{
    static readonly string[] champsBdd = { "nomServeur", "nomUtilisateur", "motDePasse", "nomBdd" };

    // The user of that e-mail, or "email inconnu".
    static string RecupUtilisateurVsEmail(IFormCollection champs, string dossier)
    {
        lock (verrou)
        {
            JsonObject ligne = LigneVsEmail(LireTable(dossier, champs), Champ(champs, "email"));
            return ligne == null ? "email inconnu" : ObjetAvecId(ligne).ToJsonString(optionsJson);
        }
    }

    // Replaces an existing user (his password is not changed here).
    static string ModifierUtilisateur(IFormCollection champs, string dossier)
    {
        JsonObject objet = ObjetJson(champs);
        int id = (int?)objet["ID"] ?? -1;
        lock (verrou)
        {
            if (!LireTable(dossier, champs).Any(l => (int)l["ID"] == id)) throw new RequeteInvalide("utilisateur absent: " + id);
            if (objet["contact"] is JsonObject contact) contact["motDePasse"] = "";
            EnregistrerObjet(dossier, champs, objet);
            return "modification réussie";
        }
    }

    // A new user with a provisional password; the reply is the user, "ID" first, with that password in clear.
    static string CreerNouvelUtilisateur(IFormCollection champs, string dossier)
    {
        JsonObject objet = ObjetJson(champs);
        string email = objet["contact"]?["email"]?.ToString().Trim() ?? "";
        if (!email.Contains('@')) throw new RequeteInvalide("email invalide: " + email);
        lock (verrou)
        {
            if (LigneVsEmail(LireTable(dossier, champs), email) != null) return "mail existe";
            string motDePasse = NouveauMotDePasse();
            objet["ID"] = -1;
            objet["contact"]["motDePasse"] = "";
            int id = EnregistrerObjet(dossier, champs, objet, l => { l["public"] = false; l["motDePasseHache"] = Hache(motDePasse); });
            JsonObject reponse = new JsonObject { ["ID"] = id };
            foreach (var (nom, valeur) in objet) if (nom != "ID") reponse[nom] = valeur.DeepClone();
            reponse["contact"]["motDePasse"] = motDePasse;
            return reponse.ToJsonString(optionsJson);
        }
    }

    // Adds an establishment (ID -1: next ID) or replaces it.
    static string AjoutModifEtablissement(IFormCollection champs, string dossier)
    {
        JsonObject objet = ObjetJson(champs);
        lock (verrou) EnregistrerObjet(dossier, champs, objet);
        return "modifie";
    }

    // A new password for the user of that login's e-mail, mailed to him with the welcome text.
    static string PremierMdpBienvenue(IFormCollection champs, string dossier)
    {
        string email = ObjetJson(champs)["email"]?.ToString() ?? "";
        IFormCollection utilisateurs = Table("utilisateur");
        lock (verrou)
        {
            List<JsonObject> lignes = LireTable(dossier, utilisateurs);
            JsonObject ligne = LigneVsEmail(lignes, email);
            if (ligne == null) return "email inconnu";
            string motDePasse = NouveauMotDePasse();
            ligne["motDePasseHache"] = Hache(motDePasse);
            EcrireTable(dossier, utilisateurs, lignes);
            JsonNode contact = ligne["OBJET_UNITY"]["contact"];
            StockerMail(dossier, "bienvenue", contact["email"].ToString(), new JsonObject
            {
                ["SUJET"] = "Bienvenue sur Pelradex",
                ["MESSAGE"] = "Bonjour " + contact["prenom"] + " " + contact["nom"] + ",\nvotre compte Pelradex est créé. Votre mot de passe : " + motDePasse,
            });
            return "mail envoye";
        }
    }

    // Adds or replaces a ticket; the reply is its ID.
    static string AjoutModifTicket(IFormCollection champs, string dossier)
    {
        JsonObject objet = ObjetJson(champs);
        objet["ID"] = Entier(Champ(champs, "ID"), "ID");
        int niveau = Entier(Champ(champs, "niveauUtilisateur"), "niveauUtilisateur");
        lock (verrou)
            return EnregistrerObjet(dossier, champs, objet, l =>
            {
                l["actif"] = !((bool?)objet["ferme"] ?? false);
                l["public"] = !((bool?)objet["privePelradex"] ?? false);
                l["niveauUtilisateur"] = niveau;
            }).ToString();
    }

    // A mail script: the mail (its posted fields) is stored, not sent; the recipient must be an e-mail address.
    static string EnvoyerMail(IFormCollection champs, string dossier, string modele, string champDestinataire)
    {
        string destinataire = Champ(champs, champDestinataire).Trim();
        if (!destinataire.Contains('@')) throw new RequeteInvalide("email destinataire invalide: " + destinataire);
        JsonObject contenu = new JsonObject();
        foreach (var (nom, valeur) in champs) if (!champsBdd.Contains(nom)) contenu[nom] = valeur.ToString();
        lock (verrou) StockerMail(dossier, modele, destinataire, contenu);
        return "mail envoye";
    }

    // The family portal's own base (<data>/famille/): the object is saved under the main base's ID.
    static string AjoutModifObjetFamille(IFormCollection champs, string dossier)
    {
        JsonObject objet = ObjetJson(champs);
        if (((int?)objet["ID"] ?? -1) <= 0) return "ID manquant";
        string dossierFamille = Path.Combine(dossier, "famille");
        Directory.CreateDirectory(dossierFamille);
        lock (verrou) EnregistrerObjet(dossierFamille, champs, objet, garderId: true);
        return "OK";
    }

    // ---- helpers ----

    // Replaces the row of the object's ID, or adds a row (under the next ID, or under its own with garderId; publique: see NouvelleLigne),
    // then colonnes sets the row's other columns. Returns the ID.
    static int EnregistrerObjet(string dossier, IFormCollection table, JsonObject objet, Action<JsonObject> colonnes = null, bool garderId = false, bool publique = true)
    {
        List<JsonObject> lignes = LireTable(dossier, table);
        int id = (int?)objet["ID"] ?? -1;
        JsonObject ligne = id > 0 ? lignes.FirstOrDefault(l => (int)l["ID"] == id) : null;
        if (ligne == null)
        {
            if (!(garderId && id > 0)) id = NouvelId(lignes);
            ligne = NouvelleLigne(id, publique);
            lignes.Add(ligne);
        }
        objet["ID"] = id;
        ligne["OBJET_UNITY"] = objet.DeepClone();
        colonnes?.Invoke(ligne);
        EcrireTable(dossier, table, lignes);
        return id;
    }

    static void StockerMail(string dossier, string modele, string destinataire, JsonObject contenu) =>
        EnregistrerObjet(dossier, Table("mails_envoyes"), new JsonObject { ["modele"] = modele, ["destinataire"] = destinataire, ["contenu"] = contenu });

    static JsonObject LigneVsEmail(List<JsonObject> lignes, string email) =>
        lignes.FirstOrDefault(l => string.Equals(l["OBJET_UNITY"]["contact"]?["email"]?.ToString().Trim(), email.Trim(), StringComparison.OrdinalIgnoreCase));

    static JsonObject ObjetAvecId(JsonObject ligne)
    {
        JsonObject objet = ligne["OBJET_UNITY"].DeepClone().AsObject();
        objet["ID"] = (int)ligne["ID"];
        return objet;
    }

    static IFormCollection Table(string nom) => new FormCollection(new Dictionary<string, StringValues> { ["nomTable"] = nom });

    static string NouveauMotDePasse() => RandomNumberGenerator.GetString("abcdefghijkmnpqrstuvwxyz23456789", 10);

    // As the application hashes a password (Cryptage.hashMDP): SHA-512, base64.
    static string Hache(string motDePasse) => Convert.ToBase64String(SHA512.HashData(Encoding.UTF8.GetBytes(motDePasse)));
}
