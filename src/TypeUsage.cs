using System;
using System.Collections.Generic;

/// <summary>
/// Un type d'usage des questions.
/// </summary>
[Serializable]
public class TypeUsage
{
    public int ID = -1;
    public string nom = "";
    public bool avecScore = true;
    /// <summary>
    /// ID des questions liees a ce type d'usage.
    /// </summary>
    public List<int> lienQuestion = new List<int>();

    /// <summary>
    /// Type d'usage de la question jouee, null hors question.
    /// </summary>
    public static TypeUsage typeUsageActuel = null;

    public static List<TypeUsage> listPrecharge = new List<TypeUsage>();

    public static TypeUsage recupTypeUsageAvecId(int inId, List<TypeUsage> inList)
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

    public BlocUsage blocQuestion = new BlocUsage();
    public BlocUsage blocReponse = new BlocUsage();
    public BlocUsage blocIndice = new BlocUsage();
    public BlocUsage blocAstuce = new BlocUsage();
}
