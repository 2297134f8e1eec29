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
}
