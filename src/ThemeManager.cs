using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Themes de la creation en cours : ceux qu'on peut choisir et ceux deja choisis.
/// </summary>
public class ThemeManager : MonoBehaviour
{
    public static List<ThemeEnLigne> themesUtilisables = new List<ThemeEnLigne>();
    public static List<ThemeEnLigne> themesUtilises = new List<ThemeEnLigne>();

    public static void adapterThemeUtilisable(List<ThemeEnLigne> inListTheme)
    {
        themesUtilisables = new List<ThemeEnLigne>(inListTheme);
    }
}
