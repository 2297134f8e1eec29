/*
 * Holds a user account together with a static list of preloaded accounts, with lookup by ID,
 * append, replace in place, and a filter for accounts whose establishment reaches the Pelradex
 * team access level. The connected user is a separate static instance that is not taken from that
 * list. Lookup, update and the per-user helpers all go through the same linear search.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Un compte utilisateur (table utilisateur).
/// </summary>
[Serializable]
public class Utilisateur
{
    public int ID = -1;
    public int idEtablissement = -1;
    public ContactUtilisateur contact = new ContactUtilisateur();
    public int versionCgsSigne = 0;
    public bool propoComPelradex = false;
    public bool propoComPartenaire = false;

    /// <summary>
    /// Utilisateur connecte (ID -1 : compte pas encore cree).
    /// </summary>
    public static Utilisateur utilisateurActuel = new Utilisateur();
    public static List<Utilisateur> listPreCharge = new List<Utilisateur>();

    /// <summary>
    /// Linear scan giving the first non-null entry with that ID, or null when none matches.
    /// </summary>
    public static Utilisateur recupUtilisateurAvecId(int inId, List<Utilisateur> inList)
    {
        for (int i = 0; i < inList.Count; i++)
        {
            if (inList[i] != null && inList[i].ID == inId)
            {
                return inList[i];
            }
        }
        return null;
    }

    public static Utilisateur recupUtilisateurPrecharge(int inId)
    {
        return recupUtilisateurAvecId(inId, listPreCharge);
    }

    /// <summary>
    /// Appends without checking the ID, so a duplicate ID stays in the list and every lookup
    /// returns the earlier entry.
    /// </summary>
    public static void ajoutNewUtilisateur(Utilisateur inUtilisateur)
    {
        listPreCharge.Add(inUtilisateur);
    }

    public static void updateUtilisateurPrecharge(Utilisateur inUtilisateur)
    {
        // When the ID is not preloaded, the lookup gives null and IndexOf gives -1, so the user is
        // not added here. When the ID is duplicated, only the first entry is replaced.
        int index = listPreCharge.IndexOf(recupUtilisateurPrecharge(inUtilisateur.ID));
        if (index >= 0)
        {
            listPreCharge[index] = inUtilisateur;
        }
    }

    /// <summary>
    /// Les utilisateurs precharges dont l'etablissement est celui de l'equipe Pelradex.
    /// </summary>
    public static List<Utilisateur> recupModerateurPelradex()
    {
        List<Utilisateur> listModerateur = new List<Utilisateur>();
        for (int i = 0; i < listPreCharge.Count; i++)
        {
            // A user whose establishment is not preloaded is left out of the result.
            Etablissement etablissement = Etablissement.recupEtablissementPrecharge(listPreCharge[i].idEtablissement);
            if (etablissement != null && etablissement.niveauUtilisateur() >= AccesAppli.NIVEAU_EQUIPE_PELRADEX)
            {
                listModerateur.Add(listPreCharge[i]);
            }
        }
        return listModerateur;
    }
}
