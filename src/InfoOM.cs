/*
 * Holds static state shared by the moderation scenes. It keeps server script paths, a table name,
 * and the objects a scene hands to the next one before a scene load. Because the fields are
 * static, their values last for the whole run and across scene changes, and nothing here resets
 * them. For example, the tool list sets outilEnEdition, the tool editor reads and changes it, and
 * the establishment family screen reads etablissementEnModeration.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InfoOM : MonoBehaviour
{
    #region CONSTANTES
    /// <summary>
    /// The trailing slash lets each script name be appended directly to give a path relative to the
    /// server.
    /// </summary>
    public const string localisationScriptOutilModeration = "scriptOutilModeration/";

    /// <summary>
    /// This path spells out the folder literally, while the ones below are built from the prefix
    /// constant.
    /// </summary>
    public const string scriptSupprimerFichierServeur = "scriptOutilModeration/DeleteFileFromServer.php";
    /// <summary>
    /// Joining two const strings is done at compile time, so these paths stay constants.
    /// </summary>
    public const string scriptObtenirQuestionFiltree = localisationScriptOutilModeration + "obtenirQuestionsFiltreesBDD.php";
    public const string scriptObtenirQuestionGroupement = localisationScriptOutilModeration + "obtenirQuestionsGroupementBDD.php";
    public const string scriptObtenirQuestionUtilisateur = localisationScriptOutilModeration + "obtenirQuestionsUtilisateurBDD.php";
    public const string scriptObtenirAnimationFiltree = localisationScriptOutilModeration + "obtenirAnimationsFiltreesGroupementBDD.php";
    public const string scriptAjoutModifTicket = localisationScriptOutilModeration + "ajoutModifTicketBDD.php";
    public const string scriptLireTicket = localisationScriptOutilModeration + "lireTicketBDD.php";
    public const string scriptLireCommentaireVsListIdUser = localisationScriptOutilModeration + "lireCommentaireVsListIdUserBDD.php";
    public const string scriptLireTicketVsListIdEtablissement = localisationScriptOutilModeration + "lireTicketVsListIdEtablissementBDD.php";
    public const string scriptModifObjetUnity = localisationScriptOutilModeration + "ajoutModifObjetBDD.php"; 
    public const string scriptAjouterRetirerThemeEnfant = localisationScriptOutilModeration + "ajouterRetirerThemeEnfantBDD.php";
    public const string scriptModererTheme = localisationScriptOutilModeration + "modererThemeBDD.php";
    public const string scriptRetirerUtilisateurTicketPasLu = localisationScriptOutilModeration + "retirerUtilisateurTicketPasLuBDD.php";
    public const string scriptResetMdpUtilisateurBDDphp = localisationScriptOutilModeration + "resetMdpUtilisateurBDD.php";

    public const string nomTableTicket = "tickets";
    /// <summary>
    /// These fields have no initializer and stay null until a scene assigns them.
    /// </summary>
    public static TypeUsage typeUsageEnEdition;
    public static ModuleJeu moduleEnEdition;
    public static ThemeEnLigne themeAvantModeration;
    public static ThemeEnLigne themeEnModeration;
    /// <summary>
    /// The lists start empty, not null, so callers can read Count or add items without a null
    /// check.
    /// </summary>
    public static List<AnimationAutomate> listAnimationAmoderer = new List<AnimationAutomate>();
    public static List<ThemeEnLigne> themeQuestionAvantModeration = new List<ThemeEnLigne>();

    #endregion
    #region ATTRIBUTS
    /// <summary>
    /// These flags start false and are only changed by the scenes that set them.
    /// </summary>
    public static bool moderationQuestion = false;
    public static bool moderationAnimation = false;
    public static bool moderationEtablissement = false;
    public static bool moderationGroupement = false;
    public static bool moderationTheme = false;
    public static List<string> ListModerateur = new List<string>();
    public static List<string> ListUser = new List<string>();
    public static List<int> ListIDUser = new List<int>();
    /// <summary>
    /// These counts start at zero and only hold what a scene last stored.
    /// </summary>
    public static int NbQuestionAModerer = 0;
    public static int NbAnimationAModerer = 0;
    public static int NbThemeAModerer = 0;
    /// <summary>
    /// These objects are created up front, so reading a field of them before any scene sets them
    /// does not throw.
    /// </summary>
    public static Utilisateur moderateurActuel = new Utilisateur();
    public static List<TypeUsage> listTypeUsage = new List<TypeUsage>();
    public static TypeAnimation typeAnimationEnEdition = new TypeAnimation();
    public static Pathologie pathologieEnEdition = new Pathologie();
    public static CodePromo CodePromoEnEdition = new CodePromo();
    public static List<int> listTypeAnimationSelectionne = new List<int>();
    public static List<int> listPathologieSelectionne = new List<int>();
    /// <summary>
    /// This is the hand-off between the tool list and the tool editor, and it is changed in place
    /// when a tool is saved.
    /// </summary>
    public static OutilPelradex outilEnEdition = new OutilPelradex();
    public static Etablissement etablissementEnModeration = new Etablissement();
    public static Groupement groupementEnModeration = new Groupement();
    /// <summary>
    /// This one starts null, unlike the establishment fields beside it.
    /// </summary>
    public static Etablissement etablissementAsupprimer = null;
    public static List<Utilisateur> etablissementUtilisateurAdeplacer = new List<Utilisateur>();
    #endregion
}
