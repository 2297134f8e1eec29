/*
 * Holds the older uses of one establishment. It also finds, in a list of such holders, the first
 * one whose idEtablissement matches, and gives null instead of throwing when none does.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Les anciennes utilisations d'un etablissement (tables list_utilisations_anciennes et
/// list_utilisations_anciennes_new_legere).
/// </summary>
[Serializable]
public class ListAncienneUtilisation
{
    public int ID = -1;
    public int idEtablissement = -1;
    public List<AncienneUtilisation> listAncienneUtilisationAnimation = new List<AncienneUtilisation>();

    /// <summary>
    /// Scans the list in order and skips null entries. A null list or no match gives null, and when
    /// several entries share an idEtablissement the earliest one wins.
    /// </summary>
    public static ListAncienneUtilisation recupListAncienneUtilisationVsIdEtablissement(int inIdEtablissement, List<ListAncienneUtilisation> inList)
    {
        if (inList == null)
        {
            return null;
        }
        for (int i = 0; i < inList.Count; i++)
        {
            if (inList[i] != null && inList[i].idEtablissement == inIdEtablissement)
            {
                return inList[i];
            }
        }
        return null;
    }
}
