using System;
using System.Collections.Generic;

/// <summary>
/// Des conditions generales de service (table cgs_pelradex), en pages de texte.
/// </summary>
[Serializable]
public class CGS
{
    public int ID = -1;
    public string nom = "";
    public int version = 0;
    public string lienPDF = "";
    public bool actif = false;
    public List<string> listPages = new List<string>();

    /// <summary>
    /// Les conditions a signer : les actives de plus haute version (null si aucune).
    /// </summary>
    public static CGS dernierActif = null;

    public static CGS recupDernierActif(List<CGS> inList)
    {
        CGS dernier = null;
        for (int i = 0; i < inList.Count; i++)
        {
            if (inList[i].actif && (dernier == null || inList[i].version > dernier.version))
            {
                dernier = inList[i];
            }
        }
        return dernier;
    }
}
