using System;
using System.Collections.Generic;

/// <summary>
/// Une seance d'animation jouee par un etablissement (table utilisations).
/// </summary>
[Serializable]
public class UtilisationAnimation
{
    public int ID = -1;
    public int idEtablissement = -1;
    public int idAnimation = -1;
    public DateFiltre dateAnimation = new DateFiltre();
    /// <summary>
    /// Les contenus (questions) joues pendant la seance, dans l'ordre, un contenu rejoue revient.
    /// </summary>
    public List<int> listIdContenusJoues = new List<int>();

    /// <summary>
    /// Les contenus joues, chacun une fois.
    /// </summary>
    public List<int> recupListContenusReellementJouee()
    {
        List<int> listContenus = new List<int>();
        for (int i = 0; i < listIdContenusJoues.Count; i++)
        {
            if (!listContenus.Contains(listIdContenusJoues[i]))
            {
                listContenus.Add(listIdContenusJoues[i]);
            }
        }
        return listContenus;
    }
}
