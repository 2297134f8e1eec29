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
