/*
 * Keeps the user, the animation, the date and the minutes played for one usage; the minutes come
 * from the usage's start and end hours, and vraiUtilisation checks them against the report's
 * minimum.
 */
using System;

/// <summary>
/// Forme legere d'une utilisation, gardee dans les listes d'anciennes utilisations.
/// </summary>
[Serializable]
public class AncienneUtilisation
{
    public int idUtilisateur = -1;
    public int idAnimation = -1;
    public int nbMinuteAnimation = 0;
    public DateFiltre dateAnimation = new DateFiltre();

    public AncienneUtilisation()
    {
    }

    public AncienneUtilisation(UtilisationAnimation inUtilisation)
    {
        idUtilisateur = inUtilisation.idUtilisateur;
        idAnimation = inUtilisation.idAnimation;
        nbMinuteAnimation = HeureFiltre.nbMinutesEntreHeures(inUtilisation.heureDebutAnimation, inUtilisation.heureFinAnimation);
        dateAnimation = inUtilisation.dateAnimation;
    }

    public bool vraiUtilisation()
    {
        // The test is strictly greater, so a usage that lasts exactly the minimum does not count.
        return nbMinuteAnimation > Mc_GenererRapportDactivite.nbMinuteMinPourAnimation;
    }
}
