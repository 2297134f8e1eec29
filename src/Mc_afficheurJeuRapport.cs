/*
 * Displays one game row of the activity report. init writes the texts from a TripleStatRapport and
 * a note, and keeps both in public fields. Mc_classementJeuxRapport reads those fields back when
 * it re-sorts rows.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mc_afficheurJeuRapport : MonoBehaviour
{
    public Text nomDuJeu;
    public Text nomDuModule;
    public Text nombreHeureUtilisation;
    public Text nombreUtilisation;
    public Text pctEtablissementUtilisateur;
    public Text notation;

    public TripleStatRapport tripleStat;
    public DateFiltre dateAnimation = null;
    public float note = 0;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(string inNomJeu, string inNomModule, TripleStatRapport inTripleStatRapport, float inNote, DateFiltre inDate = null)
    {
        nomDuJeu.text = inNomJeu;
        // With a date, the month and year are appended in parentheses to the shown name. Sorted
        // copies are rebuilt from that text with a null date, so the suffix is not added twice.
        if (inDate != null)
        {
            dateAnimation = inDate;
            nomDuJeu.text += "(" + inDate.recupDateTexteMoisAnnee() + ")";
        }

        nomDuModule.text = inNomModule;

        nombreHeureUtilisation.text = inTripleStatRapport.ecrireNbHeureUtilisation();
        nombreUtilisation.text = inTripleStatRapport.nbUtilisation.ToString();
        pctEtablissementUtilisateur.text = inTripleStatRapport.ecrirePctEtablissement();
        tripleStat = inTripleStatRapport;
        note = inNote;
        notation.text = FonctionTexte.recupFloat2ChiffresApresVirgule(inNote);

    }
}
