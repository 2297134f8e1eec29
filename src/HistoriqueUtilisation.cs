using System;
using System.Collections.Generic;

/// <summary>
/// Historique des parties jouees depuis le lancement de l'application.
/// </summary>
[Serializable]
public class HistoriqueUtilisation
{
    public List<UtilisationAnimation> listUtilisation = new List<UtilisationAnimation>();

    public static HistoriqueUtilisation dernierHistorique = new HistoriqueUtilisation();

    /// <summary>
    /// Ajoute la partie a l'historique, une seule fois.
    /// </summary>
    public void majHistoriqueAvecUtilisation(UtilisationAnimation inUtilisation)
    {
        if (!listUtilisation.Contains(inUtilisation))
        {
            listUtilisation.Add(inUtilisation);
        }
    }
}
