using System;
using System.Collections.Generic;

/// <summary>
/// Un etablissement client (table etablissement).
/// </summary>
[Serializable]
public class Etablissement
{
    public int ID = -1;
    public string raisonSocial = "";
    public FacturationEtablissement facturation = new FacturationEtablissement();

    /// <summary>
    /// Niveau d'acces donne par la facturation (1000 client, 1500 partenaire, 10001 et plus equipe
    /// Pelradex).
    /// </summary>
    public int niveauUtilisateur()
    {
        return facturation.nouveauNiveauUtilisateur;
    }

    /// <summary>
    /// Etablissement de l'utilisateur connecte.
    /// </summary>
    public static Etablissement etablissementActuel = null;
    public static List<Etablissement> listPreCharge = new List<Etablissement>();

    public static Etablissement recupEtablissementPrecharge(int inIdEtablissement)
    {
        for (int i = 0; i < listPreCharge.Count; i++)
        {
            if (listPreCharge[i].ID == inIdEtablissement)
            {
                return listPreCharge[i];
            }
        }
        return null;
    }
}
