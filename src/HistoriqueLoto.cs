using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using static AnimationAutomate;
#if UNITY_ANDROID
using UnityEngine.Android;
#endif

public class HistoriqueLoto : MonoBehaviour
{
    private List<AfficheurPictoHistoriqueLoto> listAfficheurPicto = new List<AfficheurPictoHistoriqueLoto>();

    public DiffuseurSonAppli diffuseurSon;

    public GameObject afficheurQuestionLoto;
    public GameObject supportAfficheurQuestionLoto;
    public RectTransform rectTransformScrollListePicto;
    public GridLayoutGroup gridLayoutGroupListePicto;
    public GameObject boutonModifierAttributionCartons;
    public GameObject ensembleScrollAnnonceGagnant;
    public Text texteAnnonceGagnant;

    void Awake()
    {
        AfficheurBlocImageSon.listToutAfficheurBlocImageSon.Clear();
        afficheurQuestionLoto.SetActive(false);
        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
        boutonModifierAttributionCartons.SetActive(false);
        ensembleScrollAnnonceGagnant.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(initialisation());
    }

    // Update is called once per frame
    void Update()
    {

    }

    private int reponseDonnee = -1;
    static private string sceneDeRetour = "";
    public DispacheurVersionGraphique dispacheurVersionGraphique;
    public PopupChargement popup;
    public DialogueModaleLauncher dialog;

    private IEnumerator initialisation()
    {
        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());

        List<int> nomBoule = animationActuellementUtilisee.listSequences[pointerSequenceActuelle].listQuestions;

        List<int> listContenusReellementJouee = ChargementEnJeu.utilisationAnimation.recupListContenusReellementJouee();

        listAfficheurPicto.Clear();

        if (!infoLotoLotoClas.checkLotoClassique())
        {
            for (int i = 0; i < listContenusReellementJouee.Count; i++)
            {
                if (nomBoule.Contains(listContenusReellementJouee[i]))
                {
                    QuestionEnLigne tempQuestion = QuestionEnLigne.recupQuestionPreCharge(listContenusReellementJouee[i]);

                    if (tempQuestion != null)
                    {
                        afficherQuestion(tempQuestion);
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < nomBoule.Count; i++)
            {
                if (listContenusReellementJouee.Contains(nomBoule[i]))
                {
                    QuestionEnLigne tempQuestion = QuestionEnLigne.recupQuestionPreCharge(nomBoule[i]);

                    if (tempQuestion != null)
                    {
                        afficherQuestion(tempQuestion);
                    }
                }
            }
        }

        gridLayoutGroupListePicto.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbLigneEtNbColonne(rectTransformScrollListePicto, gridLayoutGroupListePicto, 3, 5, true);

        if (infoLotoLotoClas.checkLotoClassique())
        {
            boutonModifierAttributionCartons.SetActive(true);
            ensembleScrollAnnonceGagnant.SetActive(true);
            texteAnnonceGagnant.text = "";

            if (infoLotoLotoClas.cartonPleinWinList.Count > 0)
            {
                texteAnnonceGagnant.text += "\nCarton(s) plein(s) :";

                for (int i = 0; i < infoLotoLotoClas.cartonPleinWinList.Count; i++)
                {
                    texteAnnonceGagnant.text += "\n- " + infoLotoLotoClas.nameCarton[infoLotoLotoClas.cartonPleinWinList[i]] + " (" + infoLotoLotoClas.cartonPleinWinList[i].ToString() + ")";
                }
            }

            if (infoLotoLotoClas.doubleQuineWinList.Count > 0)
            {
                texteAnnonceGagnant.text += "\n\nDouble(s) quine(s) :";

                for (int i = 0; i < infoLotoLotoClas.doubleQuineWinList.Count; i++)
                {
                    if (!infoLotoLotoClas.cartonPleinWinList.Contains(infoLotoLotoClas.doubleQuineWinList[i]))
                    {
                        texteAnnonceGagnant.text += "\n- " + infoLotoLotoClas.nameCarton[infoLotoLotoClas.doubleQuineWinList[i]] + " (" + infoLotoLotoClas.doubleQuineWinList[i].ToString() + ")";
                    }
                }
            }

            if (infoLotoLotoClas.quineWinList.Count > 0)
            {
                texteAnnonceGagnant.text += "\n\nQuine(s) simple(s) :";

                for (int i = 0; i < infoLotoLotoClas.quineWinList.Count; i++)
                {
                    if (!(infoLotoLotoClas.cartonPleinWinList.Contains(infoLotoLotoClas.quineWinList[i]) || infoLotoLotoClas.doubleQuineWinList.Contains(infoLotoLotoClas.quineWinList[i])))
                    {
                        texteAnnonceGagnant.text += "\n- " + infoLotoLotoClas.nameCarton[infoLotoLotoClas.quineWinList[i]] + " (" + infoLotoLotoClas.quineWinList[i].ToString() + ")";
                    }
                }
            }
        }

        for(int i = 0; i < listAfficheurPicto.Count; i++)
        {
            yield return StartCoroutine(listAfficheurPicto[i].afficherMedia());
        }

        dispacheurVersionGraphique.retirerPopupChargement();
    }

    private void afficherQuestion(QuestionEnLigne inQuestion)
    {
        GameObject tempAfficheurQuestion = Instantiate(afficheurQuestionLoto, supportAfficheurQuestionLoto.transform);
        tempAfficheurQuestion.SetActive(true);

        tempAfficheurQuestion.GetComponent<AfficheurPictoHistoriqueLoto>().init(inQuestion, diffuseurSon);

        listAfficheurPicto.Add(tempAfficheurQuestion.GetComponent<AfficheurPictoHistoriqueLoto>());
    }

    public void clicRetour()
    {
        if (sceneDeRetour != "")
        {
            SceneControllerLauncher.loadByName(sceneDeRetour);
        }
        else
        {
            SceneControllerLauncher.loadPrevScene();
        }
    }

    public void clicModifierAttributionCartons()
    {
        SceneControllerLauncher.loadByName("LotoChoixParticipants");
    }

    static public void lancerSceneHistorique(string inSceneRetour)
    {
        sceneDeRetour = inSceneRetour;
        SceneControllerLauncher.loadByName("HistoriqueLoto");
    }
}
