/*
 * One parameter row of the GPT animation generator: a source text, its kind chosen in a dropdown
 * (sub-theme, URL or animation), the number of questions to generate, and error, success and
 * processing flags. init fills the fields. isError validates the row against the parent's main
 * theme and shows the first problem it finds, and clicSupprimer removes the row.
 */
using TMPro;
using UnityEngine;

public class PCA_AfficheurSousThemeParametreGPT : MonoBehaviour
{
    public TMP_InputField choixTexteSousTheme;
    public TMP_Dropdown choixType;
    /// <summary>
    /// These values are indices into the choixType dropdown.
    /// </summary>
    public const int TYPE_SOUS_THEME = 0;
    public const int TYPE_URL    = 1;
    public int TYPE_ANIMATION_PELRADEX = 2;
    public TMP_InputField choixNbQuestion;
    public GameObject boutonSupprimer;
    //Flag en cas d'erreur
    public GameObject objetFlagErreur;
    public TMP_Text texteFlagErreur;
    //Flag en cas de succes
    public GameObject objetFlagSucces;
    public TMP_Text texteFlagSucces;

    public GameObject objetFlagEnCoursDeTraitement;

    public PCA_ParametreCreationAnimationGPT localScriptParametreGPT;

    public const int NB_QUESTION_A_GENERER_PAR_DEFAUT = 10;
    private int idAnimation = -1;
    // Start is called before the first frame update
    void Start()
    {
        objetFlagErreur.SetActive(false);
        objetFlagSucces.SetActive(false);
        objetFlagEnCoursDeTraitement.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }



    /// <summary>
    /// By default the row asks for 10 questions of the sub-theme kind.
    /// </summary>
    public void init(string inTexteSousTheme, int inNbQuestionAgenerer = NB_QUESTION_A_GENERER_PAR_DEFAUT , int inType = TYPE_SOUS_THEME)
    {
        choixTexteSousTheme.text = inTexteSousTheme;
        choixType.value = inType;
        choixNbQuestion.text = inNbQuestionAgenerer.ToString();
    }

    public bool isError()
    {
        // The error flag is shown before validation starts and hidden again only when every check
        // passes.
        objetFlagErreur.SetActive(true);

        // The checks run in order and only the first problem is reported. The URL check is reached
        // only when both texts are filled.
        if ( localScriptParametreGPT.if_thematiquePrincipale.text == "")
        {
            afficherErreur("PAS DE THEMATIQUE PRINCIPALE");
            return true;
        }
        else if (choixTexteSousTheme.text == "")
        {
            afficherErreur("PAS DE SOUS THEME");
            return true;
        }
        else if (choixType.value == TYPE_URL)
        {
            // The URL check is a plain text test: "example.org" passes, while "example" (no dot)
            // and "my site.org" (a space) fail.
            if (!choixTexteSousTheme.text.Contains(".") || choixTexteSousTheme.text.Contains(" "))
            {
                afficherErreur("MAUVAIS FORMAT URL");
                return true;
            }
        }

        if (choixType.value == TYPE_ANIMATION_PELRADEX)
        {
            if (idAnimation == -1)
            {
                // An animation-type row is invalid while idAnimation is still -1.
                afficherErreur("AUCUNE ANIMATION SELECTIONNEE");
                return true;
            }
        }

        int nbQuestion = 0;
        // Only the number format is checked, so "abc" and "" fail while "-3" and "0" pass.
        if(!int.TryParse(choixNbQuestion.text, out nbQuestion))
        {
            afficherErreur("PAS DE NOMBRE DE QUESTION");
            return true;
        }

        objetFlagErreur.SetActive(false);
        return false;
    }

    public void afficherErreur(string inTexteErreur)
    {
        objetFlagErreur.SetActive(true);
        texteFlagErreur.text = inTexteErreur;
        // Hides the processing and success flags so that only the error is shown.
        objetFlagEnCoursDeTraitement.SetActive(false);
        objetFlagSucces.SetActive(false);
    }

    public void clicSupprimer()
    {
        // Destroys the whole row object, not just this component.
        Destroy(gameObject);
    }
}
