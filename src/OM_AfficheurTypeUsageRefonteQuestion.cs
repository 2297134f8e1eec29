/*
 * Drives one row in the question-rework screen, one row per usage type. init counts the questions
 * in QuestionEnLigne.listToutesLesQuestionsBDD that belong to the usage type and to general
 * knowledge, grouped by status, and writes the counts into its text fields. clicSurTypeUsage
 * stores the row's two usage types in OM_RefonteQuestion's static fields, then asks the screen to
 * show them. The screen builds its summary by reading this row's text fields and counter back.
 */
using UnityEngine;
using UnityEngine.UI;
public class OM_AfficheurTypeUsageRefonteQuestion : MonoBehaviour
{
    // Start is called before the first frame update
    public Text affichageNomTypeUsage;
    public Text affichageNombreQuestionEnAttenteVerifTri;
    public Text affichageNombreQuestionEnAttenteModerationTexte;
    /// <summary>
    /// Public because OM_RefonteQuestion reads it directly; it is reset to 0 on each init.
    /// </summary>
    public int nombreQuestionDeCoteCarChiante = 0;
    public Text affichageNombreQuestionDejaDansCultureG;
    public Text affichageNombreQuestionExclus;
    OM_RefonteQuestion scriptRefonteQuestion;
    /// <summary>
    /// Set only by init, so clicSurTypeUsage relies on init having run first.
    /// </summary>
    TypeUsage typeUsageArefondre;
    TypeUsage typeUsageExclus;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void init(TypeUsage inTypeUsageArefondre, TypeUsage inTypeUsageExclus, OM_RefonteQuestion inScriptRefonteQuestion)
    {
        scriptRefonteQuestion = inScriptRefonteQuestion;
        affichageNomTypeUsage.text = inTypeUsageArefondre.nom;
        typeUsageArefondre = inTypeUsageArefondre;
        typeUsageExclus = inTypeUsageExclus;
        int nbQuestionCGverifier = 0;
        int nbQuestionCGaModerer = 0;
        int nbQuestionTotale = 0;
        nombreQuestionDeCoteCarChiante = 0;
        for (int i = 0; i < QuestionEnLigne.listToutesLesQuestionsBDD.Count; i++)
        {
            if (QuestionEnLigne.listToutesLesQuestionsBDD[i].estCeQueDansTypeUsageEtCultureG(inTypeUsageArefondre.ID))
            {
                nbQuestionTotale += 1;
                // A counted question whose status is none of the three checked here ends up in the
                // pending count below.
                if (QuestionEnLigne.listToutesLesQuestionsBDD[i].statusCG == QuestionEnLigne.STATUS_CG_OK)
                {
                    nbQuestionCGverifier++;
                    FonctionDebug.Log("Question " + QuestionEnLigne.listToutesLesQuestionsBDD[i].ID.ToString() + " deja dans CG !");
                }
                else if (QuestionEnLigne.listToutesLesQuestionsBDD[i].statusCG == QuestionEnLigne.STATUS_CG_A_MODERER)
                {
                    nbQuestionCGaModerer++;
                }else if (QuestionEnLigne.listToutesLesQuestionsBDD[i].statusCG == QuestionEnLigne.STATUS_CG_CHIANTE)
                {
                    nombreQuestionDeCoteCarChiante++;
                }
            }
        }
        // The excluded count comes from the exclusion type's links, not from the loop.
        affichageNombreQuestionExclus.text = inTypeUsageExclus.lienQuestion.Count.ToString();
        // Pending is whatever remains in the total. Example: 10 total, 3 OK, 2 to moderate and 1
        // set aside gives 4 pending.
        affichageNombreQuestionEnAttenteVerifTri.text = (nbQuestionTotale- nbQuestionCGverifier- nbQuestionCGaModerer- nombreQuestionDeCoteCarChiante).ToString();
        affichageNombreQuestionEnAttenteModerationTexte.text = nbQuestionCGaModerer.ToString();
        affichageNombreQuestionDejaDansCultureG.text = nbQuestionCGverifier.ToString();
    }
    public void clicSurTypeUsage()
    {
        // The statics are set before the callback because the screen's later button handlers read
        // typeUsageChoisi.
        OM_RefonteQuestion.typeUsageChoisi = typeUsageArefondre;
        OM_RefonteQuestion.typeUsageHorsCultureG = typeUsageExclus;
        scriptRefonteQuestion.afficherTypeUsageChoisi(this);
    }
}
