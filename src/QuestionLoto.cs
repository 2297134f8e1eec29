/*
 * Runs one loto question after its ball is drawn. On waking, it adds the drawn ball to the drawn
 * balls. Once the graphic version is applied, it builds one display per question block, in order,
 * and gives all texts the same size. The joker and hint buttons go through Score, whose callback
 * updates texteJoker. The right and wrong buttons update the current team's score, then load the
 * next question.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Question d'un loto, une fois sa boule tiree (scene QuestionLoto) : ses blocs, le son du premier
/// lance; l'equipe qui joue repond, avec joker ou indice; puis la question suivante.
/// </summary>
public class QuestionLoto : MonoBehaviour
{
    public GameObject afficheurBloc;
    public GameObject supportAfficheurBloc;
    public DiffuseurSonAppli diffuseurSon;
    public DispacheurVersionGraphique dispacheurVersionGraphique;
    public DialogueModaleLauncher dialog;
    public Text texteJoker;

    // en-tete de la question
    public AfficheurEquipe afficheurEquipe;
    public AfficheurSequenceJeux afficheurSequenceJeux;

    void Awake()
    {
        afficheurBloc.SetActive(false);
        // This shared static list is emptied before this scene creates its own block displays.
        AfficheurBlocImageSon.listToutAfficheurBlocImageSon.Clear();
        texteJoker.text = "";
        // la boule tiree pour cette question compte parmi les boules sorties
        if (AnimationAutomate.infoLotoLotoClas.ballDrawn != -1 && !AnimationAutomate.infoLotoLotoClas.listBallDrawned.Contains(AnimationAutomate.infoLotoLotoClas.ballDrawn))
        {
            AnimationAutomate.infoLotoLotoClas.listBallDrawned.Add(AnimationAutomate.infoLotoLotoClas.ballDrawn);
        }
    }

    IEnumerator Start()
    {
        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());
        List<DataBlock> listBloc = QuestionEnLigne.questionActuel.question;
        for (int i = 0; i < listBloc.Count; i++)
        {
            GameObject nouveauBloc = Instantiate(afficheurBloc, supportAfficheurBloc.transform);
            nouveauBloc.SetActive(true);
            // Each block is awaited before the next one is created, so displays keep the
            // question's order; only block 0 gets true for the two flags that follow the diffuser.
            yield return StartCoroutine(nouveauBloc.GetComponent<AfficheurBlocImageSon>().chargeBlocCoroutine(listBloc[i], diffuseurSon, i == 0, i == 0, true, 0, 0, dispacheurVersionGraphique));
        }
        AfficheurBlocImageSon.mettreToutLesTextesAlaMemeTaille();
    }

    public void clicJoker5050()
    {
        Score.clicJoker5050(() => { texteJoker.text = "Joker 50/50 utilisé"; }, dialog);
    }

    /// <summary>
    /// Montre l'indice suivant de la question, s'il en reste.
    /// </summary>
    public void clicIndice()
    {
        // The first unused slot gives the next hint: for example, [true, false, false] gives 1;
        // IndexOf returns -1 once every slot is used, and the index must also be below the
        // question's hint count.
        int pointerIndice = System.Array.IndexOf(Score.jokerIndicesUtilises, false);
        if (pointerIndice >= 0 && pointerIndice < QuestionEnLigne.questionActuel.indices.Count)
        {
            Score.clicIndice(() =>
            {
                // The hint is marked as used only inside the callback, so it stays available if
                // Score does not run it.
                Score.jokerIndicesUtilises[pointerIndice] = true;
                texteJoker.text = "Indice : " + QuestionEnLigne.questionActuel.indices[pointerIndice].texte;
            }, dialog);
        }
    }

    public void clicBonneReponse()
    {
        Score.majScoreEquipeActuelle(true, -1, "");
        ChargementEnJeu.chargementQuestionSuivante(true, false);
    }

    public void clicMauvaiseReponse()
    {
        Score.majScoreEquipeActuelle(false, -1, "");
        ChargementEnJeu.chargementQuestionSuivante(true, false);
    }

    public void clicHistorique()
    {
        // The history scene gets this scene's name.
        HistoriqueLoto.lancerSceneHistorique("QuestionLoto");
    }

    public void clicQuitter()
    {
        FonctionGeneral.QuitterJeuEnCours();
    }
}
