using System;
using System.Collections.Generic;

/// <summary>
/// Un groupement d'etablissements (table groupement).
/// </summary>
[Serializable]
public class Groupement
{
    public int ID = -1;
    public string nom = "";
    public string lienImage = "";

    public FacturationEtablissement facturation = new FacturationEtablissement();
    public List<int> listIdEtablissement = new List<int>();
    /// <summary>
    /// Vrai si l'administrateur du groupement peut creer des comptes utilisateur.
    /// </summary>
    public bool creationComptePossible = false;
    /// <summary>
    /// Vrai quand les contenus crees par ses etablissements restent dans le groupement.
    /// </summary>
    public bool exclusiviteContenus = false;

    /// <summary>
    /// Groupement administre par l'utilisateur connecte.
    /// </summary>
    public static Groupement groupementActuel = null;
    public static List<Groupement> listPreCharge = new List<Groupement>();

    public static Groupement recupGroupementPrecharge(int inIdGroupement)
    {
        for (int i = 0; i < listPreCharge.Count; i++)
        {
            if (listPreCharge[i] != null && listPreCharge[i].ID == inIdGroupement)
            {
                return listPreCharge[i];
            }
        }
        return null;
    }
}
