/*
 * Displays one sector row of the activity report, with all-time and weekend figures side by side.
 * init keeps both TripleStatRapport objects and writes hours, uses and participation for each.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mc_afficheurSecteurRapport : MonoBehaviour
{
    public Text affichageNomDuSecteur;
    public Text affichageNombreHeure;
    public Text affichageNombreHeureWE;
    public Text affichageNombreUtilisation;
    public Text affichageNombreUtilisationWE;
    public Text affichageTauxParticipation;
    public Text affichageTauxParticipationWE;

    public TripleStatRapport tripleStat;
    public TripleStatRapport tripleStatWE;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(string inNomSecteur, TripleStatRapport inTripleStat, TripleStatRapport inTripleStatWE)
    {
        tripleStat = inTripleStat;
        tripleStatWE = inTripleStatWE;

        affichageNomDuSecteur.text = inNomSecteur;
        // Every WE text is filled from tripleStatWE, so swapping the two init arguments swaps the
        // columns.
        affichageNombreHeure.text = tripleStat.ecrireNbHeureUtilisation();
        affichageNombreHeureWE.text = tripleStatWE.ecrireNbHeureUtilisation();
        affichageNombreUtilisation.text = tripleStat.nbUtilisation.ToString();
        affichageNombreUtilisationWE.text = tripleStatWE.nbUtilisation.ToString();
        affichageTauxParticipation.text = tripleStat.ecrirePctEtablissement();
        affichageTauxParticipationWE.text = tripleStatWE.ecrirePctEtablissement();

    }
}
