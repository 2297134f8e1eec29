using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Deroulement d'une partie : l'usage en cours, les questions restantes de la sequence, la question
/// suivante et la scene qui la joue.
/// </summary>
public class ChargementEnJeu : MonoBehaviour
{
    public static UtilisationAnimation utilisationAnimation = new UtilisationAnimation();

    public static List<int> listQuestionRestanteSequenceEnCours = new List<int>();

    // scenes de retour a la sortie du jeu ("" : accueil du mode de navigation)
    public static string nomSceneRetourApresAnimation = "";
    public static string nomSceneRetourApresQuestion = "";
    public static bool playOneShot = false;

    public static string nomRepertoirePJ = "";

    /// <summary>
    /// Au choix de la sequence. Une autre animation que celle de l'usage en cours commence une
    /// nouvelle partie : nouvel usage, score possible, premiere equipe, cartons a attribuer. La
    /// sequence repart toujours sans question, sans boule tiree et sans joker.
    /// </summary>
    public static void resetDonneesPrecedantePartieOuSequence()
    {
        AnimationAutomate localAnimation = AnimationAutomate.animationActuellementUtilisee;
        InfoLotoLotoClas nouveauTirage = new InfoLotoLotoClas();
        if (utilisationAnimation.idAnimation != localAnimation.ID)
        {
            utilisationAnimation = new UtilisationAnimation();
            utilisationAnimation.idAnimation = localAnimation.ID;
            utilisationAnimation.nomAnimation = localAnimation.nom;
            if (Etablissement.etablissementActuel != null)
            {
                utilisationAnimation.idEtablissement = Etablissement.etablissementActuel.ID;
            }
            utilisationAnimation.dateAnimation = DateFiltre.dateAujourdhui;
            utilisationAnimation.heureDebutAnimation = HeureFiltre.heureActuelle;
            RemonterUtilisationAnimationServeur.utilisationRemontee = false;
            Score.scorePossible = Score.calculScorePossibleApartirDeAnimation(localAnimation);
            Equipe.pointeurEquipe = 0;
            ChoixCartonLotoClas.participantDejaChoisi = false;
        }
        else
        {
            nouveauTirage.nameCarton = AnimationAutomate.infoLotoLotoClas.nameCarton;
        }
        AnimationAutomate.infoLotoLotoClas = nouveauTirage;
        listQuestionRestanteSequenceEnCours.Clear();
        QuestionEnLigne.questionActuel = null;
        Score.resetMemoReponse();
    }

    /// <summary>
    /// Passe a l'equipe suivante si demande, puis rejoue la question en cours (inRejouerQuestion) ou
    /// prend la suivante des questions restantes de la sequence, au hasard pour un loto. Sans
    /// question restante : retour au choix de sequence s'il en reste ailleurs, sinon fin du jeu.
    /// </summary>
    public static void chargementQuestionSuivante(bool inEquipeSuivante, bool inRejouerQuestion)
    {
        if (inEquipeSuivante && Equipe.listEquipe.Count > 0)
        {
            Equipe.pointeurEquipe = (Equipe.pointeurEquipe + 1) % Equipe.listEquipe.Count;
        }

        AnimationAutomate localAnimation = AnimationAutomate.animationActuellementUtilisee;
        listQuestionRestanteSequenceEnCours = localAnimation.listSequences[AnimationAutomate.pointerSequenceActuelle].recupQuestionRestanteDeLaSequence();

        if (inRejouerQuestion && QuestionEnLigne.questionActuel != null)
        {
            lancerQuestion(QuestionEnLigne.questionActuel);
        }
        else if (listQuestionRestanteSequenceEnCours.Count > 0)
        {
            int pointerQuestion = estLoto() ? Random.Range(0, listQuestionRestanteSequenceEnCours.Count) : 0;
            lancerQuestion(QuestionEnLigne.recupQuestionPreCharge(listQuestionRestanteSequenceEnCours[pointerQuestion]));
        }
        else
        {
            QuestionEnLigne.questionActuel = null;
            bool resteQuestion = false;
            for (int i = 0; i < localAnimation.listSequences.Count; i++)
            {
                resteQuestion = resteQuestion || localAnimation.listSequences[i].recupQuestionRestanteDeLaSequence().Count > 0;
            }
            SceneControllerLauncher.loadByName(resteQuestion ? "ChoixSequence" : "FinDuJeu");
        }
    }

    /// <summary>
    /// Joue une question : seule en moderation, sinon la scene du formulaire en cours quand il en
    /// impose une, sinon le boulier pour un loto.
    /// </summary>
    public static void lancerQuestion(QuestionEnLigne inQuestion)
    {
        QuestionEnLigne.questionActuel = inQuestion;
        TypeUsage.typeUsageActuel = null;
        if (inQuestion.listTypeUsage.Count > 0)
        {
            TypeUsage.typeUsageActuel = TypeUsage.recupTypeUsageAvecId(inQuestion.listTypeUsage[0], TypeUsage.listPrecharge);
        }
        Score.resetMemoReponse();

        FormulaireJeu localFormulaire = FormulaireJeu.recupFormulaireActuel();
        if (OM_RefonteQuestion.refonteQuestionEnCours || OM_RefonteQuestion.moderationTexteEnCours)
        {
            // question a trier ou a moderer, hors animation
            SceneControllerLauncher.loadByName("QuestionLoto");
        }
        else if (localFormulaire != null && localFormulaire.sceneAppliALancerOverride != "")
        {
            SceneControllerLauncher.loadByName(localFormulaire.sceneAppliALancerOverride);
        }
        else if (estLoto())
        {
            SceneControllerLauncher.loadByName("BoulierLoto");
        }
        else
        {
            FonctionDebug.Log("Pas de scene pour jouer la question " + inQuestion.ID.ToString());
        }
    }

    static bool estLoto()
    {
        return AnimationAutomate.animationActuellementUtilisee != null
            && (AnimationAutomate.animationActuellementUtilisee.idFormulaire == FormulaireJeu.ID_FORMULAIRE_LOTO_MUSICALE || AnimationAutomate.infoLotoLotoClas.checkLotoClassique());
    }

    /// <summary>
    /// La question est marquee jouee dans l'usage en cours (une seule fois).
    /// </summary>
    public static void enregistrementContenusJoues(int inIdQuestion)
    {
        if (!utilisationAnimation.listContenusJoues.Contains(inIdQuestion))
        {
            utilisationAnimation.listContenusJoues.Add(inIdQuestion);
        }
    }

    /// <summary>
    /// A la sortie du jeu : l'usage, avec son heure de fin, est enregistre sur le serveur par un
    /// objet garde au changement de scene.
    /// </summary>
    public static void majHeureEtEnregistrementStat()
    {
        utilisationAnimation.heureFinAnimation = HeureFiltre.heureActuelle;
        GameObject objetRemonter = new GameObject("RemonterUtilisationAnimationServeur");
        DontDestroyOnLoad(objetRemonter);
        RemonterUtilisationAnimationServeur localRemonter = objetRemonter.AddComponent<RemonterUtilisationAnimationServeur>();
        localRemonter.StartCoroutine(remonterPuisDetruire(localRemonter));
    }

    static IEnumerator remonterPuisDetruire(RemonterUtilisationAnimationServeur inRemonter)
    {
        yield return inRemonter.StartCoroutine(inRemonter.remonterUtilisationActuelle());
        Destroy(inRemonter.gameObject);
    }
}
