using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Une boule tiree dans l'historique du loto : son numero, l'image de sa question; un clic joue
/// son son.
/// </summary>
public class AfficheurPictoHistoriqueLoto : MonoBehaviour
{
    public Text texteNumero;
    public Image image;

    private QuestionEnLigne localQuestion;
    private DiffuseurSonAppli diffuseurSon;

    /// <summary>
    /// Le numero de la boule est la place de la question dans la sequence en cours, a partir de 1.
    /// </summary>
    public void init(QuestionEnLigne inQuestion, DiffuseurSonAppli inDiffuseurSon)
    {
        localQuestion = inQuestion;
        diffuseurSon = inDiffuseurSon;
        int pointerBoule = AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].listQuestions.IndexOf(inQuestion.ID);
        texteNumero.text = (pointerBoule + 1).ToString();
    }

    public IEnumerator afficherMedia()
    {
        image.sprite = null;
        if (localQuestion.question.Count > 0)
        {
            ChargementImage localChargementImage = gameObject.AddComponent<ChargementImage>();
            yield return StartCoroutine(localChargementImage.chargementImageQuestion(localQuestion.question[0], image, true));
        }
        image.color = image.sprite == null ? Color.clear : Color.white;
    }

    public void clicPicto()
    {
        if (localQuestion.question.Count > 0 && localQuestion.question[0].sonDispo())
        {
            diffuseurSon.clicBoutonArret();
            diffuseurSon.lancerSons(localQuestion.question[0], true, true, 0, 0);
        }
    }
}
