/*
 * Displays one module row of the activity report. init stores the stats, the count of animations
 * run and the note, then writes them into the row's texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mc_afficheurModuleRapport : MonoBehaviour
{
    public Text nomDuModule;   
    public Text nombreHeureUtilisation;
    public Text nombreUtilisation;
    public Text tauxParticipation;
    public Text affichageNote;

    public TripleStatRapport tripleStat;

    public int nbAnimationSortie = 0;
    public float note = 0;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(string inNomModule, TripleStatRapport inTripleStat, int inNbAnimationSortie, float inNoteModule, bool inAfficherUtilisationVsAnimationSortie = true)
    {
        tripleStat = inTripleStat;
        nbAnimationSortie = inNbAnimationSortie;
        nomDuModule.text = inNomModule;
        nombreHeureUtilisation.text = (inTripleStat.ecrireNbHeureUtilisation());
        nombreUtilisation.text = inTripleStat.nbUtilisation.ToString();

        // By default, the third column shows uses per animation run. Otherwise it shows the
        // establishment percentage. Example: 12 uses over 4 animations shows 3. With 0 animations
        // it shows "-" instead of dividing by zero.
        if (!inAfficherUtilisationVsAnimationSortie)
        {
            tauxParticipation.text = inTripleStat.ecrirePctEtablissement();
        }
        else
        {
            if (inNbAnimationSortie > 0)
            {
                tauxParticipation.text = (inTripleStat.nbUtilisation / inNbAnimationSortie).ToString();
            }
            else
            {
                tauxParticipation.text = "-";
            }
        }
        note = inNoteModule;
        affichageNote.text = FonctionTexte.recupFloat2ChiffresApresVirgule(note);

    }
    

}
