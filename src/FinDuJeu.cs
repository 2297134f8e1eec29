/*
 * Ending screen of a game. Awake clears the current question and usage type. Start writes the
 * result text from the team scores and starts reporting the play session to the server. In
 * navigation mode 3, a dialog also tells the player to reconnect for the score to count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FinDuJeu : MonoBehaviour
{
    public Text affichageInformationFinJeu;
    public DialogueModaleLauncher dialog;

    private void Awake()
    {
        QuestionEnLigne.questionActuel = null;
        TypeUsage.typeUsageActuel = null;
    }
    private void Start()
    {
        affichageInformationsFinJeu();
        if (ModeApplication.isNavigation(3))
        {
            dialog.Open("Félicitations, vous avez terminé l'animation ! Éteignez l’application puis reconnectez-vous pour que votre score soit pris en compte.",
                                () => { return; },
                                "OK");
        }
    }

    private void Update()
    {

    }

    void affichageInformationsFinJeu()
    {
        // Winners come from Equipe.recupListeEquipesGagnantes on the full team list. The ascending
        // list is used only for its count.
        List<Equipe> localListEquipe = Equipe.recupListEquipeCroissant();
        List<Equipe> localListEquipeGagnantes = new List<Equipe>();

        localListEquipeGagnantes = Equipe.recupListeEquipesGagnantes(Equipe.listEquipe);

        string gagnantsStr = "";
        // With scoring off or no winner, only a plain congratulation is shown.
        if (Score.isScoreActif() && localListEquipeGagnantes.Count > 0)
        {
            if (localListEquipeGagnantes.Count > 1)
            {
                // Names are joined with commas and a final "et". For A, B and C the loop adds "A,
                // ", then "B", then " et C", giving "A, B et C". For two teams it gives "A et B".
                for (int ii = 0; ii < localListEquipeGagnantes.Count; ii++)
                {
                    if (ii == localListEquipeGagnantes.Count - 1)
                    {
                        gagnantsStr += " et " + localListEquipeGagnantes[ii].nom;
                    }
                    else if (ii == localListEquipeGagnantes.Count - 2)
                    {
                        gagnantsStr += localListEquipeGagnantes[ii].nom;
                    }
                    else
                    {
                        gagnantsStr += localListEquipeGagnantes[ii].nom + ", ";
                    }
                }
                // The score shown is the first winner's.
                affichageInformationFinJeu.text = "Félicitations ! " + gagnantsStr + " terminent premiers ex aequo avec " + localListEquipeGagnantes[0].score.ToString() + " points";
            }
            else if (localListEquipe.Count == 1)
            {
                // When only one team is in play, the solo wording is used.
                affichageInformationFinJeu.text = "Félicitations !\n Vous avez terminé le jeu avec " + localListEquipeGagnantes[0].score.ToString() + " points";
            }
            else
            {
                affichageInformationFinJeu.text = "Félicitations ! " + localListEquipeGagnantes[0].nom + " termine en première position avec " + localListEquipeGagnantes[0].score.ToString() + " points";
            }
        }
        else
        {
            affichageInformationFinJeu.text = "Félicitations !\n Vous avez terminé le jeu !";
        }

        // The session is reported after the text is set, whatever the score mode.
        StartCoroutine(enregistrementUtilisation());

    }

    IEnumerator enregistrementUtilisation()
    {
        RemonterUtilisationAnimationServeur localRemonterUtilisationAnimationServeur = gameObject.AddComponent<RemonterUtilisationAnimationServeur>();
        yield return StartCoroutine(localRemonterUtilisationAnimationServeur.remonterUtilisationActuelle());
    }
}
