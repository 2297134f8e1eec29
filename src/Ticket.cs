using System;
using System.Collections.Generic;

/// <summary>
/// Un ticket de support (table tickets) : un fil de notes entre un etablissement et Pelradex.
/// </summary>
[Serializable]
public class Ticket
{
    public int ID = -1;
    public List<NoteTicket> listNotes = new List<NoteTicket>();
    public int idEtablissement = -1;
    public int idUtilisateur = -1;
    public int idTypeTicket = 0;
    public int idContactPelradex = -1;
    public string sujet = "";
    public bool ferme = false;
    public bool privePelradex = false;
    public DateFiltre datePremiereEmission = new DateFiltre();
    public DateFiltre dateDerniereEmission = new DateFiltre();
    public DateFiltre dateEcheance = new DateFiltre();

    public static List<Ticket> listPreCharge = new List<Ticket>();

    public static List<Ticket> recupListTicketetablissement(int inIdEtablissement)
    {
        return listPreCharge.FindAll(t => t != null && t.idEtablissement == inIdEtablissement);
    }

    /// <summary>
    /// Les tickets dont le sujet contient inSujet, sans tenir compte des majuscules ni des accents.
    /// </summary>
    public static List<Ticket> recupTicketVsSujet(List<Ticket> inList, string inSujet)
    {
        string sujet = FonctionGeneral.minusculeSansAccents(inSujet);
        return inList.FindAll(t => FonctionGeneral.minusculeSansAccents(t.sujet).Contains(sujet));
    }

    /// <summary>
    /// Les tickets emis pour la premiere fois entre les deux dates incluses; une date non choisie
    /// ne borne pas.
    /// </summary>
    public static List<Ticket> recupTicketEntre2Date(List<Ticket> inList, DateFiltre inDateMin, DateFiltre inDateMax)
    {
        return inList.FindAll(t => !DateFiltre.date1StrictementPlusAncienne(t.datePremiereEmission, inDateMin)
            && !DateFiltre.date1StrictementPlusAncienne(inDateMax, t.datePremiereEmission));
    }
}
