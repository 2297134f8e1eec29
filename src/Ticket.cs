using System;
using System.Collections.Generic;

/// <summary>
/// Un ticket de suivi d'un etablissement (table tickets).
/// </summary>
[Serializable]
public class Ticket
{
    public int ID = -1;
    public int idTypeTicket = -1;
    public int idEtablissement = -1;
    public string sujet = "";
    public DateFiltre datePremiereEmission = new DateFiltre();

    public static List<Ticket> listPreCharge = new List<Ticket>();
}
