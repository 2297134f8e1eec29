/*
 * Keeps the static scoring state of the current question and the rules that turn an answer into
 * points for the current team. The joker and hint handlers record what was used.
 * majScoreEquipeActuelle reads those records once per question to score the answer, and
 * resetMemoReponse clears them before the next question. isScoreActif and
 * calculScorePossibleApartirDeAnimation decide whether scoring applies at all.
 */
using UnityEngine;

public class Score : MonoBehaviour
{
    public const int maxPointParQuestion = 100;
    public const int penalitePointGrosJoker = 30;
    public const int penalitePointPetitJoker = 15;
    public const int nbPointMiniSiBonneReponse = 25;
    public const int niveauMin = 1;
    public const int niveauMax = 3;

    public static int petitJokerUtilise = 0;
    public static bool joker5050utilise = false;
    /// <summary>
    /// One flag per hint slot. Each set flag costs the same as joker5050utilise on a good answer.
    /// </summary>
    public static bool[] jokerIndicesUtilises = new bool[3];
    public static int nbJoker5050multiple = 0;

    public static bool revoirLaQuestion = false;
    public static bool bonneReponse = false;
    public static int reponsePointer = -1;
    public static string reponseTexte = "";

    public static bool scorePossible = true;
    public static bool modeScoreSelectionne = true;

    /// <summary>
    /// Set once the player accepts the penalty reminder. Nothing in this class clears it,
    /// resetMemoReponse included.
    /// </summary>
    private static bool malusDejaPrevenu = false;

    void Start()
    {
    }

    private void Update()
    {

    }

    public static bool isScoreActif()
    {
        // Navigation mode 3 always scores. Animation mode scores only if scoring is possible and
        // chosen, and the usage type, when one is set, allows it.
        return (ModeApplication.isNavigation(3) 
                    || (ModeApplication.isNavigation(ModeNavigationApplication.animation) && scorePossible && modeScoreSelectionne && (TypeUsage.typeUsageActuel == null || TypeUsage.typeUsageActuel.avecScore)));
    }

    public static void majScoreEquipeActuelle(bool inBonneReponse, int inReponsePointer, string inReponseTexte, bool inEnregistrementContenusCommeJoue = true)
    {
        // revoirLaQuestion makes only the first call per question count. Later calls change
        // nothing until resetMemoReponse clears it.
        if (!Score.revoirLaQuestion)
        {
            Score.revoirLaQuestion = true;
            Score.bonneReponse = inBonneReponse;
            Score.reponsePointer = inReponsePointer;
            Score.reponseTexte = inReponseTexte;

            if (Equipe.listEquipe != null && Equipe.listEquipe.Count > 0)
            {
                // The team at Equipe.pointeurEquipe is the one scored. With no team list nothing
                // is scored, but the answer is still recorded below.
                Equipe localEquipe = Equipe.listEquipe[Equipe.pointeurEquipe];
                int pointGagnee = 0;

                if (inBonneReponse)
                {
                    localEquipe.nombreBonneReponse++;
                    localEquipe.bonneReponseAlaSuite++;
                
                    // The level goes up one per good answer and down one per wrong one, and stays
                    // within 1 to 3.
                    if (localEquipe.niveauActuelle < niveauMax)
                    {
                        localEquipe.niveauActuelle++;
                    }

                    pointGagnee = maxPointParQuestion;

                    // joker5050utilise, each nbJoker5050multiple and each set hint flag cost 30
                    // points apiece, each petitJokerUtilise costs 15, and a good answer keeps at
                    // least 25. Example: joker5050utilise plus one hint give 100 − 60 = 40; adding
                    // one petitJokerUtilise gives 25; three 30-point penalties give 10, which is
                    // raised to 25.
                    int nbDoubleMalusJokers = 0;
                    if (joker5050utilise)
                    {
                        nbDoubleMalusJokers++;
                    }
                    if (nbJoker5050multiple > 0)
                    {
                        nbDoubleMalusJokers += nbJoker5050multiple;
                    }

                    for(int ii =0; ii < jokerIndicesUtilises.Length; ii++)
                    {
                        if(jokerIndicesUtilises[ii])
                        {
                            nbDoubleMalusJokers++;
                        }
                    }
                    if (nbDoubleMalusJokers > 0)
                    {
                        localEquipe.nombreDeJoker5050 += nbDoubleMalusJokers;
                        pointGagnee -= (penalitePointGrosJoker * nbDoubleMalusJokers);
                    }

                    if (petitJokerUtilise > 0)
                    {
                        localEquipe.nombrePetitJoker += petitJokerUtilise;
                        pointGagnee -= (penalitePointPetitJoker * petitJokerUtilise);
                    }
                    if (pointGagnee < nbPointMiniSiBonneReponse)
                    {
                        pointGagnee = nbPointMiniSiBonneReponse;
                    }
                }
                else
                {
                    // A wrong answer breaks the streak and earns no points. Jokers used on it are
                    // not added to the team's totals.
                    localEquipe.bonneReponseAlaSuite = 0;

                    if (localEquipe.niveauActuelle > niveauMin)
                    {
                        localEquipe.niveauActuelle--;
                    }
                }
                localEquipe.nombreTotalDeQuestion++;
                if (pointGagnee >0)
                {
                    localEquipe.score += pointGagnee;
                }
            }
            // By default the question is recorded as played and the answer is stored. Otherwise
            // only the attempt count of the current question goes up.
            if (inEnregistrementContenusCommeJoue)
            {
                ChargementEnJeu.enregistrementContenusJoues(QuestionEnLigne.questionActuel.ID);
                ReponseDonnee.memoReponse();
            }
            else
            {
                ReponseDonnee.incNBTentativeQuestionActuelle();
            }
        }
    }



    public static void clicJoker5050(System.Action inActionAppliquerJoker5050, DialogueModaleLauncher inDialog)
    {
        // The reminder shows only in navigation mode 3, only once, and only when a dialog is
        // given. The joker is then counted only if the player accepts. In every other case it is
        // counted and applied at once.
        if (ModeApplication.isNavigation(3) && !malusDejaPrevenu && inDialog != null)
        {
            inDialog.Open("Rappel : vous perdez 30 points par joker ou indice utilisé.",
            () =>
            {
                Score.joker5050utilise = true;
                malusDejaPrevenu = true;
                inActionAppliquerJoker5050();
            },
            "Utiliser le joker",
            () => { return; },
            "Annuler");
        }
        else
        {
            Score.joker5050utilise = true;
            inActionAppliquerJoker5050();
        }
    }

    public static void clicJokerMultiple(System.Action inActionAppliquerJokerMultiple, DialogueModaleLauncher inDialog)
    {
        if (ModeApplication.isNavigation(3) && !malusDejaPrevenu && inDialog != null)
        {
            inDialog.Open("Rappel : vous perdez 30 points par joker ou indice utilisé.",
            () =>
            {
                Score.nbJoker5050multiple+=1;
                malusDejaPrevenu = true;
                inActionAppliquerJokerMultiple();
            },
            "Utiliser le joker",
            () => { return; },
            "Annuler");
        }
        else
        {
            Score.nbJoker5050multiple += 1;
            inActionAppliquerJokerMultiple();
        }
    }

    public static void clicIndice(System.Action inActionAppliquerIndice, DialogueModaleLauncher inDialog)
    {
        // Unlike the two joker handlers, this sets no usage counter. For hints, scoring counts
        // only jokerIndicesUtilises.
        if (ModeApplication.isNavigation(3) && !malusDejaPrevenu && inDialog != null)
        {
            inDialog.Open("Rappel : vous perdez 30 points par joker ou indice utilisé.",
            () =>
            {
                malusDejaPrevenu = true;
                inActionAppliquerIndice();
            },
            "Utiliser le joker",
            () => { return; },
            "Annuler");
        }
        else
        {
            inActionAppliquerIndice();
        }
    }

    public static void resetMemoReponse()
    {
        // Clears everything majScoreEquipeActuelle reads, plus its guard, so the next question can
        // be scored once.
        Score.joker5050utilise = false;
        Score.nbJoker5050multiple = 0;
        for (int ii = 0; ii < jokerIndicesUtilises.Length; ii++)
        {
            jokerIndicesUtilises[ii] = false;
        }
        Score.petitJokerUtilise = 0;
        Score.revoirLaQuestion = false;
        Score.bonneReponse = false;
        Score.reponsePointer = -1;
        Score.reponseTexte = "";
    }

    public static bool calculScorePossibleApartirDeAnimation(AnimationAutomate inAnimation)
    {
        // A null animation, or a form that can't be found, leaves scoring possible. Only a false
        // avecScore on the animation or on its form turns it off.
        if(inAnimation != null)
        {
            if(!inAnimation.avecScore)
            {
                return false;
            }
            FormulaireJeu localFormulaire = FormulaireJeu.recupFormulairePrecharge(inAnimation.idFormulaire);
            if(localFormulaire != null && !localFormulaire.avecScore)
            {
                return false;
            }
        }
        return true;
    }
}
