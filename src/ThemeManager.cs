using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Les themes proposes a l'editeur d'animation et ceux qu'il a choisis.
/// </summary>
public class ThemeManager : MonoBehaviour
{
    public static List<ThemeEnLigne> themesUtilisables = new List<ThemeEnLigne>();
    public static List<ThemeEnLigne> themesUtilises = new List<ThemeEnLigne>();

    public static void ResetListes()
    {
        themesUtilisables.Clear();
        themesUtilises.Clear();
    }

    /// <summary>
    /// Les themes proposes deviennent ceux de inListTheme; un theme choisi qui n'y est pas est retire.
    /// </summary>
    public static void adapterThemeUtilisable(List<ThemeEnLigne> inListTheme)
    {
        themesUtilisables = new List<ThemeEnLigne>(inListTheme);
        themesUtilises.RemoveAll(t => !inListTheme.Contains(t));
    }
}
