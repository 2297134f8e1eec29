/*
 * Fills a header label once at start with the first matching case: in question rework or
 * moderation, the current question ID; for either conference workshop form, nothing, with the
 * label hidden; with several teams, the current team's name; in solo with the flag set, the
 * remaining question count; otherwise the label is hidden. A second label lists, only in rework or
 * moderation, each preloaded catalogue animation containing the question, with its module name.
 */
using UnityEngine;
using UnityEngine.UI;

public class AfficheurEquipe : MonoBehaviour
{
    public Text affichageNomEquipe;

    public bool afficheNbQuestionRetanteSolo;

    public Text affichageNomAnimation;

    void Start()
    {

        if(affichageNomAnimation != null)
        {
            affichageNomAnimation.text = "";

            // Names are appended as "name (module) ", so several matches sit on one line.
            if (OM_RefonteQuestion.moderationTexteEnCours || OM_RefonteQuestion.refonteQuestionEnCours)
            {
                for (int i = 0; i < AnimationAutomate.listPreCharge.Count; i++)
                {
                    if (AnimationAutomate.listPreCharge[i].isInCatalogue() && AnimationAutomate.listPreCharge[i].estCeQueQuestionPresente(QuestionEnLigne.questionActuel.ID))
                    {
                        affichageNomAnimation.text += AnimationAutomate.listPreCharge[i].nom + " (" + FormulaireJeu.recupFormulairePrecharge(AnimationAutomate.listPreCharge[i].idFormulaire).nomModule + ") ";
                    }
                }
            }
        }


        if (OM_RefonteQuestion.refonteQuestionEnCours || OM_RefonteQuestion.moderationTexteEnCours)
        {
            affichageNomEquipe.text = "ID : " + QuestionEnLigne.questionActuel.ID;
        }
        else if(AnimationAutomate.animationActuellementUtilisee != null && (AnimationAutomate.animationActuellementUtilisee.idFormulaire == FormulaireJeu.ID_FORMULAIRE_CONFERENCE_ATELIER || AnimationAutomate.animationActuellementUtilisee.idFormulaire == FormulaireJeu.ID_FORMULAIRE_CONFERENCE_ATELIER_MIX) )
        {
            affichageNomEquipe.gameObject.SetActive(false);
        }
        else if (Equipe.listEquipe.Count > 1)
        {
            affichageNomEquipe.text = Equipe.listEquipe[Equipe.pointeurEquipe].nom;
        }
        else if (afficheNbQuestionRetanteSolo)
        {
            // The plural is used only above one: 3 gives "3 questions restantes", while 1 or 0
            // gives the singular form.
            if (ChargementEnJeu.listQuestionRestanteSequenceEnCours.Count > 1)
            {
                affichageNomEquipe.text = ChargementEnJeu.listQuestionRestanteSequenceEnCours.Count.ToString() + " questions restantes";
            }
            else
            {
                affichageNomEquipe.text = ChargementEnJeu.listQuestionRestanteSequenceEnCours.Count.ToString() + " question restante";
            }
        }
        else
        {
            affichageNomEquipe.gameObject.SetActive(false);
        }

    }


    void Update()
    {
    }
}
