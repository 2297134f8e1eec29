using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// One row of the establishment activity report. Sorting reads the local* fields, not the displayed
/// text, so init must fill both.
/// </summary>
public class Mc_afficheurEtablissementRapport : MonoBehaviour
{
    //Pour trier (je copie coller directement sur les objet car je n'ai pas le temps de tout mettre en public

    public Text nomEtablissement;
    public Text nombreCreationAnimation;
   public Text nombreCreationQuestion;
    public Text nombreHeureWeekend;
    public Text nombreHeureUtilisation;
    

    public Etablissement localEtablissement;
    public int localNbCreationAnimation;
    public int localNbCreationQuestion;
    public TripleStatRapport localTripleStatRapportWeekend;
    public TripleStatRapport localTripleStatRapportTotal;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(Etablissement inEtablissement, int inNbCreationAnimation, int inNbCreationQuestion, TripleStatRapport inTripleStatWeekend, TripleStatRapport inTripleStat)
    {
        nomEtablissement.text = inEtablissement.ville + " / " + inEtablissement.raisonSocial + " / "+ inEtablissement.secteur;
        nombreCreationAnimation.text = inNbCreationAnimation.ToString();
        nombreCreationQuestion.text = inNbCreationQuestion.ToString();
        // Minutes shown as hours with one decimal, for example 95 minutes gives 1.6.
        nombreHeureWeekend.text = (inTripleStatWeekend.nbMinuteUtilisation / 60f).ToString("F1");
        nombreHeureUtilisation.text = (inTripleStat.nbMinuteUtilisation / 60f).ToString("F1");

        // Kept so Mc_classementEtablissementRapport can rebuild an identical row after sorting.
        localEtablissement = inEtablissement;
        localNbCreationAnimation = inNbCreationAnimation;
        localNbCreationQuestion = inNbCreationQuestion;
        localTripleStatRapportWeekend = inTripleStatWeekend;
        localTripleStatRapportTotal = inTripleStat;
    }
}
