/*
 * Describes a communication item and the filters that decide whether it is shown.
 * concerneEtablissementActuel checks the active flag, the target establishments and the display
 * dates against DateFiltre.dateAujourdhui. concerneVersionLogiciel checks the running version
 * against optional bounds. Static lists cache loaded items, and ajoutNewElementCommunication adds
 * an item only when its ID is not already cached.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class ElementCommunication
{
    public int ID = -1;
    public string nom = "";
    public string description = "";
    public string urlExterne = "";
    public string nomURL = "";

    public string lienImage = "";
    public int idImage = -1;
    /// <summary>
    /// A null appearance date removes the start constraint in concerneEtablissementActuel.
    /// </summary>
    public DateFiltre dateApparation;
    public DateFiltre dateDisparition;
    public List<int> listIdEtablissementCible = new List<int>();


    /// <summary>
    /// -1 disables the bound; both bounds are inclusive.
    /// </summary>
    public int versionLogicielMinimumInclus = -1;
    public int versionLogicielMaximumInclus = -1;
    public bool actif = false;

    public bool pourEhpad = true;
    public bool pourResidenceService = true;
    public bool planning3mois = false;

    public ElementCommunication()
    {
        ID = -1;
        nom = "";
        description = "";
        urlExterne = "";
        lienImage = "";
        idImage = -1;
        dateApparation = null;
        dateDisparition = null;
        listIdEtablissementCible = new List<int>();
        actif = false;
        pourEhpad = true;
        pourResidenceService = true;
        planning3mois = false;
    }
    public bool concerneEtablissementActuel()
    {
       
        if (this.actif)
        {
            // An empty target list means every establishment. A non-empty list requires a current
            // establishment whose ID is in the list.
            if (this.listIdEtablissementCible.Count==0||(Etablissement.etablissementActuel != null && this.listIdEtablissementCible.Contains(Etablissement.etablissementActuel.ID)))
            {
                // The item shows from its appearance date onward. A missing today's date or
                // appearance date skips this check.
                if (DateFiltre.dateAujourdhui == null || dateApparation == null || (!DateFiltre.date1StrictementPlusAncienne(DateFiltre.dateAujourdhui, dateApparation)))
                {
                    // The item shows only while today is strictly before the disappearance date,
                    // so it is hidden on that day itself. An unset date, as judged by
                    // verifDateChoisi, means there is no end.
                    if (DateFiltre.dateAujourdhui == null || !DateFiltre.verifDateChoisi(dateDisparition) || (DateFiltre.date1StrictementPlusAncienne(DateFiltre.dateAujourdhui, dateDisparition)))
                    {
                       return true;
                    }
                }
            }
        }
        return false;
    }
    public bool concerneVersionLogiciel()
    {
        // Application.version must be a plain integer, because a value such as "1.2" makes
        // int.Parse throw. Example: with version 120, a minimum of 100 and a maximum of -1, the
        // result is true.
        int versionLogicielActuelle = int.Parse(Application.version);
        if (versionLogicielMinimumInclus != -1 && versionLogicielActuelle < versionLogicielMinimumInclus)
        {
            return false;
        }
        if (versionLogicielMaximumInclus != -1 && versionLogicielActuelle > versionLogicielMaximumInclus)
        {
            return false;
        }
        return true;
    }
    public static ElementCommunication elementCommEnEdition = new ElementCommunication();
    public static List<ElementCommunication> listPreCharge = new List<ElementCommunication>();
    /// <summary>
    /// liste correspondante aux éléments de communication actif et qui concerne l'utilisateur actuel
    /// </summary>
    public static List<ElementCommunication> listElementCommunicationActif = new List<ElementCommunication>();

    /// <summary>
    /// Items are deduplicated by ID, and a duplicate is ignored so the first one stays. Two new
    /// items that both have ID -1 count as duplicates.
    /// </summary>
    public static void ajoutNewElementCommunication(ElementCommunication inElementCommunication)
    {
        if (ElementCommunication.recupElementCommunicationPrecharge(inElementCommunication.ID) == null)
        {
            listPreCharge.Add(inElementCommunication);
        }
    }
    /// <summary>
    /// Linear search that returns the first match by ID, or null.
    /// </summary>
    public static ElementCommunication recupElementCommunicationPrecharge(int inIdElementCommunication)
    {
        for(int i = 0; i < listPreCharge.Count; i++)
        {
            if(listPreCharge[i].ID == inIdElementCommunication)
            {
                return listPreCharge[i];
            }
        }
        return null;
    }
}
