/*
 * Holds a question theme's ID and name, and looks a theme up by ID in a supplied list.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Un theme de questions (table themes).
/// </summary>
[Serializable]
public class ThemeEnLigne
{
    public int ID = -1;
    public string nom = "";

    public string recupNomTheme()
    {
        return nom;
    }

    /// <summary>
    /// Linear scan that returns the first match, skips null entries, and gives null when nothing
    /// matches.
    /// </summary>
    public static ThemeEnLigne recupThemeAvecId(int inIdTheme, List<ThemeEnLigne> inList)
    {
        for (int i = 0; i < inList.Count; i++)
        {
            if (inList[i] != null && inList[i].ID == inIdTheme)
            {
                return inList[i];
            }
        }
        return null;
    }
}
