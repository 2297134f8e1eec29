using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Filtre par thematique; garde toutes les thematiques lues dans la bdd (table themes).
/// </summary>
public class FiltrerTheme : MonoBehaviour
{
    public static List<ThemeEnLigne> ListToutThemeBDD = new List<ThemeEnLigne>();
    /// <summary>
    /// Les thematiques de la sequence editee (InfoPCA.sequenceUtilisee).
    /// </summary>
    public static List<ThemeEnLigne> ListThemeSequence = new List<ThemeEnLigne>();

    /// <summary>
    /// Garde les thematiques de la sequence utilisee; une sequence sans thematique les prend toutes.
    /// </summary>
    public static void filtrerThemeVsSequence()
    {
        List<int> listIdTheme = InfoPCA.sequenceUtilisee.listIdTheme;
        ListThemeSequence = ListToutThemeBDD.FindAll(t => listIdTheme.Count == 0 || listIdTheme.Contains(t.ID));
    }
}
