using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Filtre par thematique; garde toutes les thematiques lues dans la bdd (table themes).
/// </summary>
public class FiltrerTheme : MonoBehaviour
{
    public static List<ThemeEnLigne> ListToutThemeBDD = new List<ThemeEnLigne>();
}
