using System;

/// <summary>
/// Une heure (heure, minute); une heure non choisie garde -1.
/// </summary>
[Serializable]
public class HeureFiltre
{
    public int heure = -1;
    public int minute = -1;

    /// <summary>
    /// "hh:mm", ou "-" si l'heure n'est pas choisie.
    /// </summary>
    public string recupEnTexte()
    {
        if (heure < 0 || minute < 0)
        {
            return "-";
        }
        return heure.ToString("00") + ":" + minute.ToString("00");
    }

    /// <summary>
    /// Minutes de inDebut a inFin (une fin avant le debut passe minuit); 0 si l'une manque.
    /// </summary>
    public static int nbMinutesEntreHeures(HeureFiltre inDebut, HeureFiltre inFin)
    {
        if (inDebut == null || inFin == null || inDebut.heure < 0 || inDebut.minute < 0 || inFin.heure < 0 || inFin.minute < 0)
        {
            return 0;
        }
        int nbMinute = (inFin.heure * 60 + inFin.minute) - (inDebut.heure * 60 + inDebut.minute);
        if (nbMinute < 0)
        {
            nbMinute += 24 * 60;
        }
        return nbMinute;
    }

    /// <summary>
    /// L'heure actuelle, recalculee a chaque lecture.
    /// </summary>
    public static HeureFiltre heureActuelle
    {
        get
        {
            HeureFiltre maintenant = new HeureFiltre();
            maintenant.heure = DateTime.Now.Hour;
            maintenant.minute = DateTime.Now.Minute;
            return maintenant;
        }
    }
}
