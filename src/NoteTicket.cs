using System;

/// <summary>
/// Un message du fil d'un ticket.
/// </summary>
[Serializable]
public class NoteTicket
{
    public DateFiltre date = new DateFiltre();
    public string note = "";
    public string modeDeContact = "";
    public int idEmmetteur = -1;
    public bool privePelradex = false;
}
