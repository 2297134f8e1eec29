using System;
using UnityEngine;

/// <summary>
/// Reglages generaux de l'application : adresse du serveur, acces a la base, mode moderation,
/// repertoire local.
/// </summary>
public class InfoGeneral : MonoBehaviour
{
    /// <summary>
    /// Adresse du serveur (terminee par "/"), reglage lu dans la variable d'environnement
    /// ADRESSE_SERVEUR.
    /// </summary>
    public static string adresseServer = lireReglage("ADRESSE_SERVEUR", "http://127.0.0.1:5123/");

    // identifiants de la base envoyes avec chaque requete php
    public static string nomServerDb = "NOM_SERVEUR_BDD";
    public static string nomUserBdd = "UTILISATEUR_BDD";
    public static string mdpBdd = "MOT_DE_PASSE_BDD";
    public static string nomBdd = "NOM_BDD";

    /// <summary>
    /// Vrai quand l'application est utilisee en mode moderation.
    /// </summary>
    public static bool enModeration = false;

    /// <summary>
    /// Repertoire local de l'application (sans "/" final).
    /// </summary>
    public static string repertoireLauncher = Application.persistentDataPath;

    static string lireReglage(string inNomVariable, string inValeurDefaut)
    {
        string valeur = Environment.GetEnvironmentVariable(inNomVariable);
        if (string.IsNullOrEmpty(valeur))
        {
            return inValeurDefaut;
        }
        return valeur.EndsWith("/") ? valeur : valeur + "/";
    }
}
