using System;
using System.Collections.Generic;

/// <summary>
/// Les 50 dernieres utilisations d'un etablissement (table list_utilisations_recentes).
/// </summary>
[Serializable]
public class ListDerniereUtilisation
{
    public int ID = -1;
    public int idEtablissement = -1;
    public List<UtilisationAnimation> list50derniereUtilisation = new List<UtilisationAnimation>();
}
