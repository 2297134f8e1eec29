using System;

/// <summary>
/// Ce que l'etablissement a souscrit : ses acces et son niveau utilisateur.
/// </summary>
[Serializable]
public class FacturationEtablissement
{
    public bool accesAnimation = false;
    public bool accesJukeBox = false;
    public bool accesRemueMeninge = false;
    public bool accesGazette = false;
    public bool accesGazetteEditable = false;
    public int nouveauNiveauUtilisateur = 0;
    public bool accesPelradexFamille = false;
    public bool forfaitHeure = false;

    // dates "aaaa/mm/jj" ("" si aucune)
    public string dateInscription = "";
    public string dateEngagement = "";
    public string dateFinEngagement = "";
    public DateFiltre dateFinEngagementPrecis = new DateFiltre();

    /// <summary>
    /// Client : au moins un acces souscrit, et l'engagement n'est pas fini (fin non choisie ou
    /// pas encore passee).
    /// </summary>
    public bool estClient()
    {
        bool unAcces = accesAnimation || accesJukeBox || accesRemueMeninge || accesGazette || accesGazetteEditable;
        bool engagementFini = DateFiltre.date1StrictementPlusAncienne(dateFinEngagementPrecis, DateFiltre.dateAujourdhui);
        return unAcces && !engagementFini;
    }
}
