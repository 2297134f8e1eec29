using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using static AnimationAutomate;
#if UNITY_ANDROID
using UnityEngine.Android;
#endif

public class BoulierLoto : MonoBehaviour
{
    private Dictionary<int, GameObject> listAfficheurBouleLoto = new Dictionary<int, GameObject>();

    void Awake()
    {
        afficheurBouleLoto.SetActive(false);
        tempChargementImage = gameObject.AddComponent<ChargementImage>();
        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }

    // Start is called before the first frame update
    void Start()
    {
        if (infoLotoLotoClas.checkLotoClassique() && !ChoixCartonLotoClas.participantDejaChoisi)
        {
            SceneControllerLauncher.loadByName("LotoChoixParticipants");
            return;
        }


        FonctionDebug.Log(animationActuellementUtilisee.listSequences[pointerSequenceActuelle].listQuestions.Count.ToString() + " boules");

        StartCoroutine(initialisation());
    }

    // Update is called once per frame
    void Update()
    {

    }

    private int reponseDonnee = -1;
    static private string sceneDeRetour = "";
    private GameObject bouleSelectionnee;
    public GameObject afficheurBouleLoto;
    public GameObject supportAfficheurBouleLoto;
    public DispacheurVersionGraphique dispacheurVersionGraphique;
    public GameObject tubeBouleSelectionne;
    public RectTransform positionPourBouleSelectionne;
    public PopupChargement popup;
    public DialogueModaleLauncher dialog;

    // data liées pour l'initialisation du boulier 
    const int nbLigneBoule = 7;
    const int nbColoneBoule = 7;
    const float espacementBoule = 30.0f;

    const float tempsAvantSelectionBoule = 5.0f;

    // data liées au chargement des images des boule
    const float TEMPS_MAX_CHARGEMENT_IMAGES = 10.0f;
    private ChargementImage tempChargementImage;

    private IEnumerator initialisation()
    {
        bouleSelectionnee = null;

        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());

        List<int> nomBoule = animationActuellementUtilisee.listSequences[pointerSequenceActuelle].listQuestions;

        List<int> listContenusReellementJouee = ChargementEnJeu.utilisationAnimation.recupListContenusReellementJouee();

        if (infoLotoLotoClas.listBallDrawned.Count == 0)
        {
            for (int i = 0; i < nomBoule.Count; i++)
            {
                if (!infoLotoLotoClas.listBallDrawned.Contains(i + 1) && listContenusReellementJouee.Contains(nomBoule[i]))
                {
                    infoLotoLotoClas.listBallDrawned.Add(i + 1);
                }
            }

            FonctionDebug.Log("Nb balle tombe : " + infoLotoLotoClas.listBallDrawned.Count.ToString());
        }

        listAfficheurBouleLoto.Clear();

        for (int i = 0; i < nomBoule.Count; i++)
        {
            if (!listContenusReellementJouee.Contains(nomBoule[i]))
            {
                QuestionEnLigne tempQuestion = QuestionEnLigne.recupQuestionPreCharge(nomBoule[i]);

                if (tempQuestion != null)
                {
                    GameObject tempAfficheurBouleLoto = Instantiate(afficheurBouleLoto, supportAfficheurBouleLoto.transform);
                    tempAfficheurBouleLoto.SetActive(true);
                    tempAfficheurBouleLoto.GetComponent<RectTransform>().localPosition += new Vector3(espacementBoule * (i % nbColoneBoule), espacementBoule * (i / nbColoneBoule), 0.0f);

                    listAfficheurBouleLoto.Add(nomBoule[i], tempAfficheurBouleLoto);

                    if (QuestionEnLigne.questionActuel != null)
                    {
                        if (QuestionEnLigne.questionActuel.ID == tempQuestion.ID)
                        {
                            bouleSelectionnee = tempAfficheurBouleLoto;
                            infoLotoLotoClas.ballDrawn = i + 1;
                        }
                    }
                }
            }
        }

        float tempsAvantChargementImageLoto = Time.time;

        foreach (KeyValuePair<int, GameObject> keyItem in listAfficheurBouleLoto)
        {
            QuestionEnLigne tempQuestion = QuestionEnLigne.recupQuestionPreCharge(keyItem.Key);

            if (tempQuestion != null)
            {
                Image lImageLoto = keyItem.Value.transform.Find("Image").GetComponent<Image>();
                yield return StartCoroutine(tempChargementImage.chargementImageQuestion(tempQuestion.question[0], lImageLoto, true));
            }

            if (Time.time - tempsAvantChargementImageLoto > TEMPS_MAX_CHARGEMENT_IMAGES)
            {
                break;
            }
        }

        dispacheurVersionGraphique.retirerPopupChargement();

        yield return new WaitForSeconds(tempsAvantSelectionBoule);

        if (bouleSelectionnee != null)
        {
            bouleSelectionnee.GetComponent<Rigidbody2D>().Sleep();
            bouleSelectionnee.transform.SetParent(tubeBouleSelectionne.transform);
            bouleSelectionnee.GetComponent<RectTransform>().localPosition = positionPourBouleSelectionne.localPosition;
            bouleSelectionnee.GetComponent<RectTransform>().rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
            bouleSelectionnee.GetComponent<Rigidbody2D>().gravityScale = 5.0f;
            bouleSelectionnee.GetComponent<Rigidbody2D>().WakeUp();
        }
        else
        {
            clicPasser();
        }
    }

    public void clicPasser()
    {
        SceneControllerLauncher.loadByName("QuestionLoto");
    }
}
