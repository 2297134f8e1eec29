using System;
using System.Collections.Generic;

/// <summary>
/// Minutes, seances (plus de 5 minutes) et etablissements ayant joue, pour une ligne du rapport
/// d'activite; les etablissements sont designes par leur index dans le rapport.
/// </summary>
[Serializable]
public class TripleStatRapport
{
    public int nbMinuteUtilisation = 0;
    public int nbUtilisation = 0;
    public List<int> listEtablissementAyantUtilise = new List<int>();
    public List<int> listToutEtablissement = new List<int>();

    /// <summary>
    /// Ajoute une utilisation d'un etablissement : les minutes comptent toujours, la seance et
    /// l'etablissement seulement au-dela de Mc_GenererRapportDactivite.nbMinuteMinPourAnimation.
    /// </summary>
    public void ajoutMinuteEtablissement(int inNbMinute, int inIndexEtablissement)
    {
        nbMinuteUtilisation += inNbMinute;
        if (inNbMinute > Mc_GenererRapportDactivite.nbMinuteMinPourAnimation)
        {
            nbUtilisation++;
            if (!listEtablissementAyantUtilise.Contains(inIndexEtablissement))
            {
                listEtablissementAyantUtilise.Add(inIndexEtablissement);
            }
        }
    }

    public bool auMoinsUnQuartHeure()
    {
        return nbMinuteUtilisation >= 15;
    }

    /// <summary>
    /// Pourcentage (0 a 100) des etablissements du rapport ayant utilise; 0 sans etablissement.
    /// </summary>
    public float recupTauxParticipation()
    {
        if (listToutEtablissement == null || listToutEtablissement.Count == 0)
        {
            return 0;
        }
        return 100f * listEtablissementAyantUtilise.Count / listToutEtablissement.Count;
    }

    /// <summary>
    /// Heures avec une decimale, par exemple 135 minutes donnent "2.3".
    /// </summary>
    public string ecrireNbHeureUtilisation()
    {
        return (nbMinuteUtilisation / 60f).ToString("F1", System.Globalization.CultureInfo.InvariantCulture);
    }

    public string ecrirePctEtablissement()
    {
        return FonctionTexte.afficherTextePourcentage(recupTauxParticipation());
    }
}
