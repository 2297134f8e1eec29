using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Ordres de la liste des etablissements : les plus importants d'abord (plus de lits, plus haut
/// niveau, inscrits le plus recemment), ou par nom, ou par departement.
/// </summary>
public class OM_ClassementEtabOrdreImportance : MonoBehaviour
{
    public const int ORDRE_NOM = 0;
    public const int ORDRE_NB_LITS = 1;
    public const int ORDRE_NIVEAU_UTILISATEUR = 2;
    public const int ORDRE_DATE_INSCRIPTION = 3;
    public const int ORDRE_DEPARTEMENT = 4;

    public static List<Etablissement> trierListEtablissementEnfonctionFiltre(int inFiltreSelectionne, List<Etablissement> inListEtablissement)
    {
        switch (inFiltreSelectionne)
        {
            case ORDRE_NB_LITS:
                return inListEtablissement.OrderByDescending(e => e.nombreLits).ToList();
            case ORDRE_NIVEAU_UTILISATEUR:
                return inListEtablissement.OrderByDescending(e => e.niveauUtilisateur()).ToList();
            case ORDRE_DATE_INSCRIPTION:
                // "aaaa/mm/jj" se trie comme du texte
                return inListEtablissement.OrderByDescending(e => e.facturation.dateInscription, System.StringComparer.Ordinal).ToList();
            case ORDRE_DEPARTEMENT:
                return inListEtablissement.OrderBy(e => e.numeroDepartement).ToList();
            default:
                return inListEtablissement.OrderBy(e => FonctionGeneral.majusculeSansAccents(e.raisonSocial), System.StringComparer.Ordinal).ToList();
        }
    }
}
