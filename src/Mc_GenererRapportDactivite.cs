/*
 * Builds an activity report over a chosen date range for a list of establishments, shows it as
 * Unity UI, exports the visible table to CSV and hands the establishment list to a PDF generator.
 * A run goes from lancerRapport to genererRapportActivite. On first load that coroutine fetches
 * the data in recuperationDonneesRapport and builds the module toggles in initFiltre. On every run
 * it destroys the previous rows, picks the establishments that pass the filters, aggregates usage
 * minutes in traitementDesDonnees and draws rows and gauges in affichageDesDonnees. Filter changes
 * rerun the same coroutine without reloading. Per-establishment content lists follow
 * listEtablissementPourRapport order, while usage totals follow listIndexEtablissementAafficher
 * order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System;
using System.IO;
using System.Text;
using UnityEngine.Networking;
using SimpleFileBrowser;

/// <summary>
/// MonoBehaviour driven by UI click methods and inspector references; state between runs lives in
/// its fields and in public static lists.
/// </summary>
public class Mc_GenererRapportDactivite : MonoBehaviour
{
    /// <summary>
    /// One array per shown establishment, in listIndexEtablissementAafficher order, each holding
    /// nbMoisRapport monthly stats where slot 0 is the month of dateDebutStat; rebuilt by
    /// traitementDesDonnees and read by the monthly gauges in affichageDesDonnees.
    /// </summary>
    static public List<TripleStatRapport[]> tripleStatParEtablissementParMois = new List<TripleStatRapport[]>();
    /// <summary>
    /// Same layout as tripleStatParEtablissementParMois, but only usages whose weekday index is 5
    /// or 6 are summed into it.
    /// </summary>
    static public List<TripleStatRapport[]> tripleStatParEtablissementParMoisWeekend = new List<TripleStatRapport[]>();
    /// <summary>
    /// One entry per establishment kept by recuperationDonneesRapport, in
    /// listEtablissementPourRapport order; it stays -1 unless a matching ticket sets it in
    /// recupDonneesUtilisationAnimation.
    /// </summary>
    static public List<int> indexMoisInscription = new List<int>();// en 1/2 mois par ex 0 = mois inscription, 2 = mois Inscrption +1 , 3 = mois Inscription +1/2

    /// <summary>
    /// Whole-period totals per shown establishment, indexed by position k in
    /// listIndexEtablissementAafficher rather than by establishment index; genererExcel, the
    /// establishment rows and the sector totals all rely on that pairing.
    /// </summary>
    static public List<TripleStatRapport> tripleStatParEtablissementTotal = new List<TripleStatRapport>();
    /// <summary>
    /// Weekend counterpart of tripleStatParEtablissementTotal, with the same indexing by position
    /// among shown establishments.
    /// </summary>
    static public List<TripleStatRapport> tripleStatParEtablissementWeekend = new List<TripleStatRapport>();

    /// <summary>
    /// One total per entry of listSecteurDansRapport, in the same order, so the sector rows built
    /// in affichageDesDonnees pair with them by index.
    /// </summary>
    static public List<TripleStatRapport> tripleStatParSecteurTotal = new List<TripleStatRapport>();
    static public List<TripleStatRapport> tripleStatParSecteurWE = new List<TripleStatRapport>();

    /// <summary>
    /// Receives the chosen output path, the establishment list and the start date when a PDF is
    /// requested in moderation mode.
    /// </summary>
    public OM_genereRapportPDFsecteurTrimestre generePdf;
    private string emplacementPDF = "";
    private bool ecriturePDFenCours = false;

    /// <summary>
    /// Sums over every shown establishment, used for the headline figures on the filter buttons,
    /// the "Total" rows and the CSV total line.
    /// </summary>
    private TripleStatRapport tripleStatTotal = new TripleStatRapport();
    private TripleStatRapport tripleStatWeekend = new TripleStatRapport();

    /// <summary>
    /// Animations, playlists and questions created by each establishment, one inner list per
    /// establishment in listEtablissementPourRapport order; the compilation coroutines always write
    /// into the last inner list, so the caller must append the empty entries first.
    /// </summary>
    private List<List<AnimationAutomate>> listAnimationEtablissement = new List<List<AnimationAutomate>>();
    private List<List<AnimationAutomate>> listPlaylistEtablissement =  new List<List<AnimationAutomate>>();
    private List<List<QuestionEnLigne>> listQuestionEtablissement = new List<List<QuestionEnLigne>>();

    /// <summary>
    /// Minutes per weekday index, 0 to 6, for each shown establishment, in
    /// listIndexEtablissementAafficher order.
    /// </summary>
    private List<int[]> nombreHeureDutilisationEtablissementParJourSemaine = new List<int[]>();

    /// <summary>
    /// One stats slot per ModuleJeu.listPreCharge entry, followed by six extra slots whose
    /// positions are kept in the indexModule fields.
    /// </summary>
    private List<TripleStatRapport> listTripleStatParModule = new List<TripleStatRapport>();
    /// <summary>
    /// One stats slot per FormulaireJeu.listPreCharge entry, followed by six culture G slots whose
    /// positions are kept in the indexFormulaireCultureG fields.
    /// </summary>
    private List<TripleStatRapport> listTripleStatParFormulaire = new List<TripleStatRapport>();
    /// <summary>
    /// Keys follow a sign rule set in traitementDesDonnees: a key above zero is an animation ID,
    /// otherwise it is the negated idFormulaire pooling the non-public animations of that form;
    /// affichageDesDonnees decodes keys the same way.
    /// </summary>
    private Dictionary<int,TripleStatRapport> tripleStatUtilisationParJeux = new Dictionary<int,TripleStatRapport>(); // dictionnaire qui avec idAnimation pour chercher une tripleStatRapport

    /// <summary>
    /// Parallel lists: position p holds a theme ID, the number of catalogue animations carrying
    /// that theme, and the theme's usage stats in listTripleStatParTheme.
    /// </summary>
    private List<int> listIdThemesUtiliseesSurAnimation =  new List<int>();
    private List<int> listNbAnimationParTheme = new List<int>();
    private List<TripleStatRapport> listTripleStatParTheme = new List<TripleStatRapport>();

    /// <summary>
    /// Every UI object instantiated by the display step is added here so that
    /// suppressionAncienneDonnees can destroy it before the next run; being static, the list is
    /// shared by all instances.
    /// </summary>
    static public List<UnityEngine.GameObject> listObjetAreset = new List<UnityEngine.GameObject>();

    /// <summary>
    /// Animation IDs credited to the remue méninge module: the IDs listed by each
    /// RemueMeninge.listPreCharge entry, plus fixed IDs appended in traitementDesDonnees.
    /// </summary>
    private List<int> listIdAnimationRemueMeninge = new List<int>();

    /// <summary>
    /// Order is fixed by initFiltre: one toggle per ModuleJeu.listPreCharge entry, then remue
    /// méninge, jukebox, gazette, culture G and quizz actu, which the MODULE_ constants reach as
    /// offsets past ModuleJeu.listPreCharge.Count.
    /// </summary>
    private List<UnityEngine.UI.Toggle> listToggleModule = new List<UnityEngine.UI.Toggle>();

    /// <summary>
    /// Filled in recuperationDonneesRapport; the sector dropdown lists these entries after "Tous",
    /// so dropdown value v maps to entry v-1.
    /// </summary>
    private List<string> listSecteurDansRapport = new List<string>();// secteur acutellement concerne par le rapport (pas les secteur de tous les etablissemetns)

    /// <summary>
    /// Establishments to report on; lancerRapport falls back to Etablissement.etablissementActuel
    /// when the list is empty, and recuperationDonneesRapport removes the ones whose sector is
    /// "SIEGE".
    /// </summary>
    static public List<Etablissement> listEtablissementPourRapport = new List<Etablissement>();

    /// <summary>
    /// 1 selects hours, 2 the number of activities, 3 the participation rate; it drives the gauge
    /// metric, the legend and which filter button is disabled.
    /// </summary>
    private int choixStatAafficher = 1;

    private bool voirAnimation = true;

    /// <summary>
    /// Months covered, counting both end months; recomputed from the dates in lancerRapport and
    /// clicValiderChoixFiltre.
    /// </summary>
    private int nbMoisRapport = 12;
    private double nbSemaine = 55;

    /// <summary>
    /// Indexes into listEtablissementPourRapport of the establishments passing the filters; many
    /// stats objects receive this very list as listToutEtablissement, so it is cleared and refilled
    /// rather than replaced.
    /// </summary>
    private List<int> listIndexEtablissementAafficher = new List<int>();
    private List<int> listIdEtablissementsAffiches = new List<int>();

    #region liste variables
    /// <summary>
    /// Sums of created animations and questions over the shown establishments, recomputed in
    /// traitementDesDonnees.
    /// </summary>
    private int totalAnimationsCrees = 0;
    private int totalQuestionsCrees = 0;
    /// <summary>
    /// Count of the establishments' own private animations per ModuleJeu.listPreCharge entry,
    /// computed once per load in recuperationDonneesRapport.
    /// </summary>
    private int[] tabNbAnimationSortieParModule;
    /// <summary>
    /// Positions of the six extra module slots in listTripleStatParModule, set again each time
    /// traitementDesDonnees rebuilds that list.
    /// </summary>
    private int indexModuleQuizzActu;
    private int indexModuleCultureG;
    private int indexModuleGazetteNormal;
    private int indexModuleGazetteEditable;
    private int indexModuleJukebox;
    private int indexModuleRemueMeninge;

    /// <summary>
    /// Positions of the six culture G slots in listTripleStatParFormulaire, set again each time
    /// traitementDesDonnees rebuilds that list.
    /// </summary>
    private int indexFormulaireCultureGquizz;
    private int indexFormulaireCultureGbam;
    private int indexFormulaireCultureGmotsCroises;
    private int indexFormulaireCultureGindice;
    private int indexFormulaireCultureGdlp;
    private int indexFormulaireCultureGmelomots;
    private int[] tabNbAnimationSortieParFormulaire;

    /// <summary>
    /// Offsets of the five fixed toggles after the per-module toggles; they must match the order in
    /// which initFiltre creates them.
    /// </summary>
    private const int MODULE_REMUE_MENINGE = 0;
    private const int MODULE_JUKEBOX = 1;
    private const int MODULE_GAZETTE = 2;
    private const int MODULE_CULTURE_G = 3;
    private const int MODULE_QUIZZ_ACTU = 4;

    const string texteVoirStatGeneral = "Voir les stats général";
    const string texteVoirStatParJeu = "Voir les stats par jeux";

    public UnityEngine.UI.Text[] titreRapportActivite;
    public UnityEngine.UI.Button[] boutonPourFiltrerStat;
    public UnityEngine.UI.Text legendeGraphique;
    public UnityEngine.UI.Text nombreEtablissementRapport;
    public GameObject supportGraphiqueHeureUtilisationParMois;
    public GameObject affichageHeureUtilisationParMois;

    public GameObject ensembleStatParJeux;
    public GameObject supportStatParModule;// support pour afficher les infos d'un jeu;
    public GameObject afficheurModule;
    public GameObject supportStatParJeux;// support pour afficher les infos d'un jeu;
    public GameObject afficheurJeu;
    public GameObject supportStatParTheme;// support pour afficher les infos d'un jeu;
    public GameObject afficheurTheme;
    public GameObject ensembleAffichageStatEtablissement;
    public GameObject boutonAfficherStatEtablissement;
    public GameObject supportStatParEtablissement; // pour afficher stat pour tous les etablissements
    public GameObject afficheurEtablissement;
    public GameObject ensembleAffichageStatSecteur;
    public GameObject boutonAfficherStatSecteur;
    public GameObject supportStatParSecteur; // pour afficher stat pour tous les etablissements
    public GameObject afficheurSecteur;
    public GameObject boutonAfficherHistoriqueUtilisation;
    public GameObject ensembleAffichageHistoriqueUtiliation;
    public GameObject supportUilisationHistorique; // pour afficher stat pour tous les etablissements
    public GameObject afficheurUtilisationHistorique;

    public GameObject ensembleFiltre;
    public ChoixDate choixDateDebutFiltre;
    public ChoixDate choixDateFinFiltre;
    public UnityEngine.UI.Dropdown ddChoixSecteur;
    public UnityEngine.UI.Toggle choixEhpad;
    public UnityEngine.UI.Toggle choixResidenceService;
    public UnityEngine.UI.Toggle choixBraroRel;
    public UnityEngine.UI.Toggle choixBravivel;
    public UnityEngine.UI.Toggle choixIndependant;
    public GameObject supportCheckModule;
    public GameObject templateCheckModule;
    public UnityEngine.UI.Toggle toggleAnimationSortiePendantLaPeriode;

    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;
    private DateFiltre dateDebutStat;
    private DateFiltre dateFinStat;

    private bool voirJukeBox = false;

    private string nouveauCheminExcel = "";
    private const double nbSemaineParMois = 4.345;

    /// <summary>
    /// Cap, in minutes, applied to a single usage before it is summed.
    /// </summary>
    public const int tempsMaxUtilisationAnimation = 120;
    /// <summary>
    /// A usage must exceed this many minutes to count as an activity and to mark its establishment
    /// as having used; shorter usages still add their minutes.
    /// </summary>
    public const int nbMinuteMinPourAnimation = 5;

    public OM_MenuRapportActivite menuRapportActivite;

    /// <summary>
    /// Sector rows currently on screen; genererExcel reads their displayed texts to build the
    /// sector CSV.
    /// </summary>
    private List<Mc_afficheurSecteurRapport> listAfficheurSecteur = new List<Mc_afficheurSecteurRapport>();
    #endregion


    /// <summary>
    /// Hides the row and toggle templates so that only their clones, created later with
    /// Instantiate, appear.
    /// </summary>
    private void Awake()
    {
        afficheurModule.SetActive(false);
        afficheurJeu.SetActive(false);
        ensembleFiltre.SetActive(false);
        afficheurTheme.SetActive(false);
        affichageHeureUtilisationParMois.SetActive(false);
        templateCheckModule.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Hides the history panel until a single-establishment report enables its button. The
        // default range runs from the same day one year earlier to today, since only the year of
        // the start is decremented.
        ensembleAffichageHistoriqueUtiliation.SetActive(false);
        dateFinStat = new DateFiltre();
        dateFinStat.mettreAaujourdhui();

        dateDebutStat = new DateFiltre();
        dateDebutStat.mettreAaujourdhui();
        dateDebutStat.annee--;

        menuRapportActivite.init(dateDebutStat, dateFinStat, voirAnimation, voirJukeBox);
    }

    /// <summary>
    /// Starts a full report: stores the range and flags, derives the month and week counts, then
    /// runs genererRapportActivite with loading enabled, which fetches all data before filtering
    /// and displaying.
    /// </summary>
    public void lancerRapport(DateFiltre inDateDebut, DateFiltre inDateFin, bool inLectureAnimation, bool inLectureJukeBox)
    {
        popupChargement.Open();
        dateDebutStat = inDateDebut;
        dateFinStat = inDateFin;
        voirAnimation = inLectureAnimation;
        voirJukeBox = inLectureJukeBox;


        // Example: start in month 3 of year Y and end in month 2 of Y+1 give 1*12 + (2-3+1) = 12
        // months; the same month for both dates gives 1.
        nbMoisRapport = (dateFinStat.annee - dateDebutStat.annee) * 12 + (dateFinStat.mois - dateDebutStat.mois + 1);
        // Approximate day count with 365-day years and 30-day months: with the months above and
        // days 10 then 9, it is 365 - 30 - 1 = 334, and the integer division gives 47 weeks.
        int diff = ((dateFinStat.annee - dateDebutStat.annee) * 365 + (dateFinStat.mois - dateDebutStat.mois) * 30 + dateFinStat.jour - dateDebutStat.jour);
        nbSemaine = diff / 7;

        // With no list prepared by the caller, the report covers the current establishment alone.
        if (listEtablissementPourRapport.Count == 0)
        {
            listEtablissementPourRapport.Add(Etablissement.etablissementActuel);
        }
        ensembleStatParJeux.SetActive(false);
        titreRapportActivite[0].text = "Chargement des données...";
        nombreEtablissementRapport.text = "";
        // Passing true makes genererRapportActivite load the data and build the filter toggles
        // before the first display.
        StartCoroutine(genererRapportActivite(true));
    }

    private void Update()
    {
        // The save dialog callback only stores the chosen path; the file is written here on the
        // next frame, and the path is reset so that it is written once.
        if (nouveauCheminExcel != "")
        {
            genererExcel(nouveauCheminExcel);
            nouveauCheminExcel = "";
        }
    }

    /// <summary>
    /// Opens the save panel only when PlateformeUtilise.actuelle is 1 or 2; on other values the
    /// click does nothing.
    /// </summary>
    public void clicExportCVS()
    {
        if (PlateformeUtilise.actuelle == 1 || PlateformeUtilise.actuelle == 2)
        {
            // creer un dialogue pour enregistrer sous

            FileBrowser.SaveFilePanel( "rapport_activite", "rapport_activite", Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "rapport_activite", new string[] { "csv" }, null, (bool canceled, string filePath) => {
                // A cancelled dialog leaves nouveauCheminExcel empty, so Update writes nothing.
                if (canceled)
                {
                    FonctionDebug.Log("[Open File] Canceled");
                    return;
                }
                // Setting this path is the only effect of a successful choice; Update picks it up.
                nouveauCheminExcel = filePath;
                FonctionDebug.Log("[Open File] Selected file: " + filePath);
            });
        }
    }

    public void clicVoirStatParJeu()
    {
        ensembleStatParJeux.SetActive(true);
    }

    /// <summary>
    /// Writes the table currently on screen. The establishment table is checked before the sector
    /// table; if neither panel is active, no rows are collected and the file holds only an empty
    /// line.
    /// </summary>
    private void genererExcel(string inFilePath)
    {
        List<string[]> arrayData = new List<string[]>();

        // premiere ligne c'est le nom des colonnes
        if (ensembleAffichageStatEtablissement.activeSelf)
        {
            // Header row; its 23 columns match the 23 cells filled for each establishment below,
            // with the mixité column left empty.
            string[] stringTab = new string[] {
                "Nom etablissement",
                "Creation animation",
                "Creation question",
                "",
                "Temps de jeux",
                "Temps de jeux Weekend",
                "Mixite",
                "Secteur",
                "numeroDepartement",
                "nomDepartement",
                "numSiret",
                "raisonSocial",
                "adresse",
                "codePostal",
                "ville",
                "telephone",
                "url",
                "nombreLits",
                "nombreLitsFactures",
                "nomRegion",
                "email",
                "prixNegocieParMois",
                "nbUtilisateurSupplementaire"
            };

            arrayData.Add(stringTab);

            // One row per establishment shown: the usage totals follow listIndexEtablissementAafficher.
            for(int k=0; k<listIndexEtablissementAafficher.Count; k++)
            {
                // i indexes listEtablissementPourRapport and the created-content lists, while k
                // indexes the usage totals, which traitementDesDonnees built in
                // listIndexEtablissementAafficher order.
                int i = listIndexEtablissementAafficher[k];
                stringTab = new string[23];
                stringTab[0] = FonctionGeneral.majusculeSansAccents(listEtablissementPourRapport[i].raisonSocial);
                stringTab[1] = listAnimationEtablissement[i].Count.ToString();
                stringTab[2] = listQuestionEtablissement[i].Count.ToString();
                stringTab[3] = "";
                // Minutes are shown as hours with one decimal: 95 minutes gives 95/60 = 1.58,
                // written "1.6". ToString uses the current culture, so where its decimal separator
                // is a comma the cell gets quoted when the file is built.
                stringTab[4] = (tripleStatParEtablissementTotal[k].nbMinuteUtilisation/60f).ToString("F1");
                stringTab[5] = (tripleStatParEtablissementWeekend[k].nbMinuteUtilisation / 60f).ToString("F1");
                stringTab[6] = ""; // mixite
                stringTab[7] = FonctionGeneral.majusculeSansAccents(listEtablissementPourRapport[i].secteur);
                stringTab[8] = listEtablissementPourRapport[i].numeroDepartement.ToString();
                stringTab[9] = FonctionGeneral.majusculeSansAccents(listEtablissementPourRapport[i].nomDepartement);
                stringTab[10] = listEtablissementPourRapport[i].numSiret.ToString();
                stringTab[11] = FonctionGeneral.majusculeSansAccents(listEtablissementPourRapport[i].raisonSocial);
                // Commas are removed from the address (other cells holding the delimiter are quoted
                // when the file is written).
                stringTab[12] = FonctionGeneral.majusculeSansAccents(listEtablissementPourRapport[i].adresse.Replace(",", ""));
                stringTab[13] = listEtablissementPourRapport[i].codePostal.ToString();
                stringTab[14] = FonctionGeneral.majusculeSansAccents(listEtablissementPourRapport[i].ville);
                stringTab[15] = listEtablissementPourRapport[i].telephone;
                stringTab[16] = listEtablissementPourRapport[i].url;
                stringTab[17] = listEtablissementPourRapport[i].nombreLits.ToString();
                stringTab[18] = listEtablissementPourRapport[i].nombreLitsFactures.ToString();
                stringTab[19] = FonctionGeneral.majusculeSansAccents(listEtablissementPourRapport[i].nomRegion);
                stringTab[20] = listEtablissementPourRapport[i].email;
                stringTab[21] = listEtablissementPourRapport[i].prixNegocieParMois.ToString();
                stringTab[22] = listEtablissementPourRapport[i].nbUtilisateurSupplementaire.ToString();

                arrayData.Add(stringTab);
            }
            // The total row has only six cells, so it is shorter than the header; the hour cells
            // use ecrireNbHeureUtilisation instead of the per-row format.
            stringTab = new string[] { "TOTAL : ", totalAnimationsCrees.ToString(), totalQuestionsCrees.ToString(), "",  tripleStatTotal.ecrireNbHeureUtilisation(), tripleStatWeekend.ecrireNbHeureUtilisation() };// temps de jeux total, temps de jeux weekend
            arrayData.Add(stringTab);
        }
        else if (ensembleAffichageStatSecteur.activeSelf)
        {
            // Sector rows copy the texts already displayed by each Mc_afficheurSecteurRapport, so
            // the CSV carries exactly the on-screen formatting.
            string[] stringTab = new string[] {
                "SECTEUR",
                "NB HEURES",
                "DONT WE",
                "NB ACTIVITES",
                "DONT WE",
                "TAUX PARTICIPATION",
                "DONT WE"
            };

            arrayData.Add(stringTab);

            for (int i = 0; i < listAfficheurSecteur.Count; i++)
            {
                stringTab = new string[7];
                stringTab[0] = listAfficheurSecteur[i].affichageNomDuSecteur.text;
                stringTab[1] = listAfficheurSecteur[i].affichageNombreHeure.text;
                stringTab[2] = listAfficheurSecteur[i].affichageNombreHeureWE.text;
                stringTab[3] = listAfficheurSecteur[i].affichageNombreUtilisation.text;
                stringTab[4] = listAfficheurSecteur[i].affichageNombreUtilisationWE.text;
                stringTab[5] = listAfficheurSecteur[i].affichageTauxParticipation.text;
                stringTab[6] = listAfficheurSecteur[i].affichageTauxParticipationWE.text;

                arrayData.Add(stringTab);
            }
        }

        // Copies the rows into a jagged array; GetLength(0) below is then its row count.
        string[][] output = new string[arrayData.Count][];

        for (int i = 0; i < output.Length; i++)
        {
            output[i] = arrayData[i];
        }

        int length = output.GetLength(0);
        string delimiter = ",";

        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < length; i++)
        {
            // A cell holding the delimiter (a name, a city) is quoted, so that it stays one column.
            sb.AppendLine(string.Join(delimiter, Array.ConvertAll(output[i], cellule => cellule != null && cellule.Contains(delimiter) ? "\"" + cellule.Replace("\"", "\"\"") + "\"" : cellule)));
        }


        // File.CreateText creates or overwrites the file as UTF-8. WriteLine adds one more line
        // break after the text, which already ends with one from AppendLine.
        StreamWriter outStream = System.IO.File.CreateText(inFilePath);
        outStream.WriteLine(sb);
        outStream.Close();
    }



    /// <summary>
    /// Asks for confirmation, then loads a scene for the current mode: the moderation home first,
    /// then group administration, otherwise establishment administration; "Annuler" does nothing.
    /// </summary>
    public void clicRetour()
    {
        dialog.Open("Êtes-vous sûr de vouloir quitter le rapport d'activité ?", delegate ()
        {
            if (InfoGeneral.enModeration)
            {
                SceneControllerLauncher.loadByName("AccueilAdmin");
            }
            else if (AG_AccueilAdminGroupement.adminGroupementEnCours)
            {
                SceneControllerLauncher.loadByName("AG_AccueilAdminGroupement");
            }
            else
            {
                SceneControllerLauncher.loadByName("Mc_AdminEtablissement");
            }
        }, "Oui", delegate ()
        {

        }, "Annuler");
    }

    /// <summary>
    /// In moderation mode, asks for a PDF path and passes it to generePdf with the establishment
    /// list and start date; in any other mode it only shows an information dialog.
    /// </summary>
    public void generateRapportActivitePDF()
    {
        if (InfoGeneral.enModeration)
        {
            string nomPdf = "Rapport d'activité ";
            if (listEtablissementPourRapport.Count == 1)// rapport sur 1 seul 
            {
                nomPdf += Etablissement.etablissementActuel.raisonSocial;
            }
            // For a single-establishment report the suggested name uses
            // Etablissement.etablissementActuel rather than the list entry, and spaces become
            // underscores; a cancelled panel starts nothing.
            FileBrowser.SaveFilePanel("Save file Title", "Type here your message...", Environment.GetFolderPath(Environment.SpecialFolder.Desktop), nomPdf.Replace(" ", "_"), new string[] { "pdf" }, null, (bool canceled, string filePath) => {
                if (canceled)
                {
                    return;
                }
                emplacementPDF = filePath;

                generePdf.initCreationPdf(emplacementPDF, listEtablissementPourRapport, dateDebutStat);
            });
        }
        else
        {
            dialog.Open("Vous pouvez contacter Pelradex pour obtenir un rapport d'activité trimestriel au format PDF ;)", delegate ()
            {
            });
        }
    }


    /// <summary>
    /// Runs once per data load. It sets the date pickers to the current range and creates one
    /// toggle per module, then five fixed toggles; the creation order defines the indexes used by
    /// utilisationCorrespondAuFiltre and affichageDesDonnees.
    /// </summary>
    private IEnumerator initFiltre()
    {
        templateCheckModule.SetActive(false);
        choixDateDebutFiltre.init(dateDebutStat);
        choixDateFinFiltre.init(dateFinStat);

        for (int i = 0; i < ModuleJeu.listPreCharge.Count; i++)
        {
            GameObject tempGameObjectToggleModule = Instantiate(templateCheckModule, supportCheckModule.transform);
            tempGameObjectToggleModule.SetActive(true);
            // Yields one frame per module toggle, spreading the instantiation over frames.
            yield return null;

            // Inactive or non-public modules still get a toggle so that indexes stay aligned with
            // ModuleJeu.listPreCharge, but it is labelled "inactif" and cannot be changed.
            if (ModuleJeu.listPreCharge[i].actif && ModuleJeu.listPreCharge[i].isPublic)
            {
                tempGameObjectToggleModule.transform.Find("Label").GetComponent<UnityEngine.UI.Text>().text = ModuleJeu.listPreCharge[i].nom;
            }
            else
            {
                tempGameObjectToggleModule.transform.Find("Label").GetComponent<UnityEngine.UI.Text>().text = "inactif";
                tempGameObjectToggleModule.GetComponent<UnityEngine.UI.Toggle>().interactable = false;
            }
            listToggleModule.Add(tempGameObjectToggleModule.GetComponent<UnityEngine.UI.Toggle>());
        }
        // The five fixed toggles follow in the order of the MODULE_ constants, 0 to 4.
        GameObject tempGameObjectToggleModuleRM = Instantiate(templateCheckModule, supportCheckModule.transform);
        tempGameObjectToggleModuleRM.SetActive(true);
        tempGameObjectToggleModuleRM.transform.Find("Label").gameObject.GetComponent<UnityEngine.UI.Text>().text = "Remue meninge";
        listToggleModule.Add(tempGameObjectToggleModuleRM.GetComponent<UnityEngine.UI.Toggle>());

        GameObject tempGameObjectToggleModuleJB = Instantiate(templateCheckModule, supportCheckModule.transform);
        tempGameObjectToggleModuleJB.SetActive(true);
        tempGameObjectToggleModuleJB.transform.Find("Label").gameObject.GetComponent<UnityEngine.UI.Text>().text = "Jukebox";
        listToggleModule.Add(tempGameObjectToggleModuleJB.GetComponent<UnityEngine.UI.Toggle>());

        GameObject tempGameObjectToggleModuleG = Instantiate(templateCheckModule, supportCheckModule.transform);
        tempGameObjectToggleModuleG.SetActive(true);
        tempGameObjectToggleModuleG.transform.Find("Label").gameObject.GetComponent<UnityEngine.UI.Text>().text = "Gazette";
        listToggleModule.Add(tempGameObjectToggleModuleG.GetComponent<UnityEngine.UI.Toggle>());

        GameObject tempGameObjectToggleModuleCG = Instantiate(templateCheckModule, supportCheckModule.transform);
        tempGameObjectToggleModuleCG.SetActive(true);
        tempGameObjectToggleModuleCG.transform.Find("Label").gameObject.GetComponent<UnityEngine.UI.Text>().text = "Culture G";
        listToggleModule.Add(tempGameObjectToggleModuleCG.GetComponent<UnityEngine.UI.Toggle>());

        GameObject tempGameObjectToggleModuleQA = Instantiate(templateCheckModule, supportCheckModule.transform);
        tempGameObjectToggleModuleQA.SetActive(true);
        tempGameObjectToggleModuleQA.transform.Find("Label").gameObject.GetComponent<UnityEngine.UI.Text>().text = "Quizz Actu";
        listToggleModule.Add(tempGameObjectToggleModuleQA.GetComponent<UnityEngine.UI.Toggle>());
    }

    /// <summary>
    /// Regenerates from the data already loaded; a positive argument switches the metric, while
    /// zero or less keeps the current one.
    /// </summary>
    public void clicFiltre(int inChoixStatAafficher)
    {
        if (inChoixStatAafficher > 0)
        {
            choixStatAafficher = inChoixStatAafficher;
        }
        StartCoroutine(genererRapportActivite(false));
    }

    public void clicFiltreVoirToutLesFiltres()
    {
        ensembleFiltre.SetActive(true);
    }

    public void clicValiderChoixFiltre()
    {
        // Same dates as the report's menu accepts: an end before the start would count no month.
        if (!DateFiltre.verifDateChoisi(choixDateDebutFiltre.recupDate()) || !DateFiltre.verifDateChoisi(choixDateFinFiltre.recupDate()) || DateFiltre.date1StrictementPlusAncienne(choixDateFinFiltre.recupDate(), choixDateDebutFiltre.recupDate()))
        {
            dialog.Open("Veuillez choisir une date de début et une date de fin valides", delegate () { }, "OK");
            return;
        }
        // genererRapportActivite(false) skips recuperationDonneesRapport, so the created-content
        // lists and registration months keep the dates used at load time, while usages are read
        // again for the new range.
        ensembleFiltre.SetActive(false);
        dateDebutStat = choixDateDebutFiltre.recupDate();
        dateFinStat = choixDateFinFiltre.recupDate();
        // Same month and week formulas as in lancerRapport.
        nbMoisRapport = (dateFinStat.annee - dateDebutStat.annee) * 12 + (dateFinStat.mois - dateDebutStat.mois + 1);
        int diff = ((dateFinStat.annee - dateDebutStat.annee) * 365 + (dateFinStat.mois - dateDebutStat.mois) * 30 + dateFinStat.jour - dateDebutStat.jour);
        nbSemaine = diff / 7;

        StartCoroutine(genererRapportActivite(false));
    }

    /// <summary>
    /// regarde en fonction des filtres choisi si cet utilisation correspond aux critere
    /// </summary>
    /// <param name="inAncienneUtilisation"></param>
    /// <returns></returns>
    private bool utilisationCorrespondAuFiltre(AncienneUtilisation inAncienneUtilisation)
    {
        // Usages tagged -2 are never counted, whatever the toggles.
        if (inAncienneUtilisation.idUtilisateur == -2)// remue meninge
        {
            return false;
        }

        // Values -4, -3 and -5 of idUtilisateur tag culture G and gazette usages; each is decided
        // by its own toggle without any animation lookup.
        if (inAncienneUtilisation.idUtilisateur == -4)// culture G
        {
            if (listToggleModule[ModuleJeu.listPreCharge.Count + MODULE_CULTURE_G].isOn)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        if (inAncienneUtilisation.idUtilisateur == -3 || inAncienneUtilisation.idUtilisateur == -5)// gazette normal ou editable
        {
            if (listToggleModule[ModuleJeu.listPreCharge.Count + MODULE_GAZETTE].isOn)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            // Other usages are looked up by animation ID. When the period toggle is on, an
            // animation created before the start or after the end rejects the usage.
            AnimationAutomate tempAnimationAutomate = AnimationAutomate.recupAnimationAutomatePrecharge(inAncienneUtilisation.idAnimation);
            if (tempAnimationAutomate != null)
            {
                if (toggleAnimationSortiePendantLaPeriode.isOn) // on recupere que les utilisations des animations de cette periode
                {
                    if (DateFiltre.date1StrictementPlusAncienne(tempAnimationAutomate.dateCreation, dateDebutStat) || DateFiltre.date1StrictementPlusAncienne(dateFinStat, tempAnimationAutomate.dateCreation))
                    {
                        return false;
                    }
                }
              
                // Quizz actu and jukebox forms are tested before the module loop because they have
                // their own toggles.
                if (tempAnimationAutomate.idFormulaire == FormulaireJeu.ID_FORMULAIRE_QUIZZ_ACTU)// quizz actu
                {
                    if (listToggleModule[ModuleJeu.listPreCharge.Count + MODULE_QUIZZ_ACTU].isOn)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (tempAnimationAutomate.idFormulaire == FormulaireJeu.ID_FORMULAIRE_JUKEBOX)// jukebox
                {
                    if (listToggleModule[ModuleJeu.listPreCharge.Count + MODULE_JUKEBOX].isOn)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // The first active, public module whose form list contains the animation's
                    // form decides, and its own toggle gives the answer; modules that are inactive
                    // or not public are skipped here.
                    for (int i=0;  i< ModuleJeu.listPreCharge.Count; i++)
                    {
                        if (ModuleJeu.listPreCharge[i] != null && ModuleJeu.listPreCharge[i].actif && ModuleJeu.listPreCharge[i].isPublic && ModuleJeu.listPreCharge[i].listFormulaire != null && ModuleJeu.listPreCharge[i].listFormulaire.Contains(tempAnimationAutomate.idFormulaire))
                        {
                            if (listToggleModule[i].isOn)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }
            }
        }
        // Reached when the animation is unknown or when no module claims its form; such usages are
        // judged by the remue méninge toggle.
        if (listToggleModule[ModuleJeu.listPreCharge.Count + MODULE_REMUE_MENINGE].isOn)// sinon c'est remue meninge;
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Rebuilds listIndexEtablissementAafficher from the sector dropdown and the type toggles, and
    /// disables only the button of the current metric.
    /// </summary>
    private void calculDesFiltresEtablissement()
    {
        listIndexEtablissementAafficher.Clear();
        listIdEtablissementsAffiches.Clear();

        for(int i=0; i<boutonPourFiltrerStat.Length; i++)
        {
            if (i == choixStatAafficher-1)
            {
                boutonPourFiltrerStat[i].interactable = false;
            }
            else
            {
                boutonPourFiltrerStat[i].interactable = true;
            }
        }

        // Dropdown value 0 is "Tous"; a value v selects listSecteurDansRapport[v-1].
        string siSecteurFiltre = "";
        if (ddChoixSecteur.value > 0)
        {
            siSecteurFiltre = listSecteurDansRapport[ddChoixSecteur.value-1];
            FonctionDebug.Log("Affichage secteur " + siSecteurFiltre);

            if (siSecteurFiltre == "-")
            {
                siSecteurFiltre = "";
            }
        }

        for (int i = 0; i < listEtablissementPourRapport.Count; i++)
        {
            // filtre secteur
            if (ddChoixSecteur.value > 0 && listEtablissementPourRapport[i].secteur != siSecteurFiltre)
            {
                continue;
            }

            // With all five type toggles on, no type filter applies. Otherwise an establishment
            // stays if at least one ticked toggle matches its typeEtablissement or
            // idGroupementJuridique test.
            if (choixEhpad.isOn && choixResidenceService.isOn && choixBraroRel.isOn && choixBravivel.isOn && choixIndependant.isOn)
            {
                // pas de filtre on rajoute tout;
            }
            else
            {
                if (!(choixEhpad.isOn && listEtablissementPourRapport[i].typeEtablissement == 0)
                &&
                !(choixResidenceService.isOn && listEtablissementPourRapport[i].typeEtablissement == 1)
                && !(choixBraroRel.isOn && listEtablissementPourRapport[i].idGroupementJuridique == 12345)
                && !(choixBravivel.isOn && listEtablissementPourRapport[i].idGroupementJuridique == 12345)
                && !(choixIndependant.isOn && listEtablissementPourRapport[i].idGroupementJuridique != 12345 && listEtablissementPourRapport[i].idGroupementJuridique != 12345))
                {
                    continue;
                }
               
            }


            // Both lists grow together, so position k in each refers to the same establishment.
            listIndexEtablissementAafficher.Add(i);
            listIdEtablissementsAffiches.Add(listEtablissementPourRapport[i].ID);
        }
    }

    /// <summary>
    /// Pipeline shared by the first load and by filter changes. With inChargementDonnees it loads
    /// everything and builds the toggles, stopping with a dialog that returns to AccueilAdmin if
    /// usages failed to load. It then clears old UI, applies the filters, aggregates and displays,
    /// reopening the popup and yielding a frame between steps so it can be drawn.
    /// </summary>
    private IEnumerator genererRapportActivite(bool inChargementDonnees)
    {
        if (inChargementDonnees)
        {
            yield return StartCoroutine(recuperationDonneesRapport());

            // recuperationDonneesRapport can end early on the same failure, but the caller's
            // coroutine goes on, so this check stops it before the filters are built over missing
            // data.
            if (!LectureToutesUtilisations.toutesUtilisationsDejaChargees())
            {

                dialog.Open("Erreur chargement utilisation", delegate ()
                {
                    SceneControllerLauncher.loadByName("AccueilAdmin");
                }, "OK");
                yield break;
            }
            
            // Toggles are built only on load; filter changes keep them and their states.
            yield return StartCoroutine(initFiltre());
        }
        popupChargement.Open();
        yield return null;
        // Must run before display, which adds new rows under the same parents and into the same
        // listObjetAreset.
        suppressionAncienneDonnees();

        // Filtering must come before traitementDesDonnees, which aggregates only the
        // establishments listed in listIndexEtablissementAafficher.
        calculDesFiltresEtablissement();

        popupChargement.Open();
        yield return null;
        yield return StartCoroutine(traitementDesDonnees());

        popupChargement.Open();
        yield return null;
        yield return StartCoroutine(affichageDesDonnees());

        popupChargement.ClosePanel();
    }


    /// <summary>
    /// Resets the per-establishment collections and loads usages. It fetches any table not yet
    /// cached in a static list (notes, themes, culture G animations, remue méninge, tickets,
    /// modules, forms) and always reloads anim_automate. It then reads the questions, counts the
    /// created animations per module and form, compiles each establishment and fills the sector
    /// dropdown.
    /// </summary>
    private IEnumerator recuperationDonneesRapport()
    {
        popupChargement.Open();
        yield return null;
        menuRapportActivite.gameObject.SetActive(false);
        listAnimationEtablissement = new List<List<AnimationAutomate>>();
        listPlaylistEtablissement = new List<List<AnimationAutomate>>();
        listQuestionEtablissement = new List<List<QuestionEnLigne>>();

        tripleStatParEtablissementTotal = new List<TripleStatRapport>();
        tripleStatParEtablissementWeekend = new List<TripleStatRapport>();
        nombreHeureDutilisationEtablissementParJourSemaine = new List<int[]>();
        tripleStatParEtablissementParMois = new List<TripleStatRapport[]>();
        tripleStatParEtablissementParMoisWeekend = new List<TripleStatRapport[]>();
        indexMoisInscription = new List<int>();


        totalAnimationsCrees = 0;
        totalQuestionsCrees = 0;

        popupChargement.Open();
        // lecture des infos qu'on aura pas forcement charge
        LectureBDD lireTableBDD = gameObject.AddComponent<LectureBDD>();
        LectureToutesUtilisations lectureToutesUti = gameObject.AddComponent<LectureToutesUtilisations>();
        // Loads the usages of all establishments (argument -1); without them the report cannot
        // continue.
        yield return StartCoroutine(lectureToutesUti.lancerLectureToutesUtilisations(dialog, popupChargement, -1));
        if (!LectureToutesUtilisations.toutesUtilisationsDejaChargees())
        {

            dialog.Open("Erreur chargement utilisation", delegate ()
            {
                SceneControllerLauncher.loadByName("AccueilAdmin");
            }, "OK");
            yield break;
        }


        // recuperation des notes et commentaires  LIBRE D'ACCES !!
        if (NoteCommentaire.listPreCharge.Count == 0)
        {
            yield return StartCoroutine(lireTableBDD.lancerLecture("note_commentaire"));
            // On a failed parse the list is emptied, so the Count test lets a later report attempt
            // the load again.
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList<NoteCommentaire>("Note commentaire", lireTableBDD.recupTableauJson(), NoteCommentaire.listPreCharge, dialog,popupChargement))
            {
                NoteCommentaire.listPreCharge.Clear();
            }
            if (NoteCommentaire.listPreCharge.Count == 0)
            {
                FonctionDebug.Log("erreur chargement des notes et commentaires");
            }
            else
            {
                FonctionDebug.Log(NoteCommentaire.listPreCharge.Count + " note/commentaire recuperes !");
            }
        }


        if (FiltrerTheme.ListToutThemeBDD.Count == 0)
        {
            yield return StartCoroutine(lireTableBDD.lancerLecture("themes"));
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList<ThemeEnLigne>("Thèmes", lireTableBDD.recupTableauJson(), FiltrerTheme.ListToutThemeBDD, dialog, popupChargement))
            {
                FiltrerTheme.ListToutThemeBDD.Clear();
            }
            if (FiltrerTheme.ListToutThemeBDD.Count == 0)
            {
                FonctionDebug.Log("erreur chargement des thématiques");
            }
            else
            {
                FonctionDebug.Log(FiltrerTheme.ListToutThemeBDD.Count + " théme recuperes !");
            }
        }

        // Culture G animations are loaded once into a static list; whenever it holds entries
        // afterwards, they are used to update the loaded usages through
        // updateUtilisationAnimationAvecAnimationCultureG.
        if (LectureToutesUtilisations.listAnimationCultureG.Count == 0)
        {
            LectureGrosseTableBDD lectureGrosse = gameObject.AddComponent<LectureGrosseTableBDD>();
            popupChargement.Open("Chargement animation culture G");
            yield return null;
            yield return StartCoroutine(lectureGrosse.recupListObjetJSONDansGrosseTableBDD<AnimationAutomate>("anim_culture_generale", LectureToutesUtilisations.listAnimationCultureG, 500, "Animations culture G", popupChargement));

            if (LectureToutesUtilisations.listAnimationCultureG == null || LectureToutesUtilisations.listAnimationCultureG.Count == 0)
            {
                LectureToutesUtilisations.listAnimationCultureG.Clear();
                FonctionDebug.Log("erreur chargement des animations culture G");
            }
            else
            {
                FonctionDebug.Log("Recuperation " + LectureToutesUtilisations.listAnimationCultureG.Count + " animations culture G");
            }
        }
        if (LectureToutesUtilisations.listAnimationCultureG.Count == 0)// on met a jour les listes de quizz culture G charge avec la BDD
        {
            FonctionDebug.Log("erreur chargement animations culture G");
        }
        else
        {
            // Runs on every load while the list holds animations, including a list cached by an
            // earlier run.
            LectureToutesUtilisations.updateUtilisationAnimationAvecAnimationCultureG(LectureToutesUtilisations.listAnimationCultureG);
        }



        // recuperation des remue meninge
        if (RemueMeninge.listPreCharge.Count == 0)
        {
            popupChargement.Open();
            yield return 0;
            yield return StartCoroutine(lireTableBDD.lancerLecture("remue_meninge"));
            if (!FonctionGeneral.tentativeEnregistrementJSONDansList<RemueMeninge>("Remue méninge",lireTableBDD.recupTableauJson(), RemueMeninge.listPreCharge, dialog, popupChargement))
            {
                FonctionDebug.Log("erreur chargement des remue meninge");
            }
        }

        // recuperation liste des tickets module et formulaire
        {
            // A new LectureBDD component is added for each missing table, so each missing table
            // leaves one more component on this GameObject.
            LectureBDD lireTableBDD2 = null;

            if (Ticket.listPreCharge.Count == 0)
            {
                lireTableBDD2 = gameObject.AddComponent<LectureBDD>();
                popupChargement.Open();
                yield return 0;
                yield return StartCoroutine(lireTableBDD2.lancerLecture("tickets"));
                if (!FonctionGeneral.tentativeEnregistrementJSONDansList<Ticket>("Ticket",lireTableBDD2.recupTableauJson(), Ticket.listPreCharge, dialog, popupChargement))
                {
                    FonctionDebug.Log("erreur chargement des tickets");
                }
            }

            if (ModuleJeu.listPreCharge == null || ModuleJeu.listPreCharge.Count == 0)
            {
                lireTableBDD2 = gameObject.AddComponent<LectureBDD>();
                popupChargement.Open();
                yield return 0;
                yield return StartCoroutine(lireTableBDD2.lancerLecture("module_jeu"));
                if (!FonctionGeneral.tentativeEnregistrementJSONDansList<ModuleJeu>("Module", lireTableBDD2.recupTableauJson(), ModuleJeu.listPreCharge, dialog, popupChargement))
                {
                    FonctionDebug.Log("erreur chargement des modules");
                }
            }

            if (FormulaireJeu.listPreCharge == null || FormulaireJeu.listPreCharge.Count == 0)
            {
                lireTableBDD2 = gameObject.AddComponent<LectureBDD>();
                popupChargement.Open();
                yield return 0;
                yield return StartCoroutine(lireTableBDD2.lancerLecture("formulaire_jeu"));
                if (!FonctionGeneral.tentativeEnregistrementJSONDansList<FormulaireJeu>("FormulaireJeu", lireTableBDD2.recupTableauJson(), FormulaireJeu.listPreCharge, dialog, popupChargement))
                {
                    FonctionDebug.Log("erreur chargement des FormulaireJeu");
                }
            }
        }

        // recup toutes les animations (le catalogue et autre)
        LectureBDD lireEnsembleAnimation = gameObject.AddComponent<LectureBDD>();
        popupChargement.Open();
        yield return 0;
        yield return StartCoroutine(lireEnsembleAnimation.lancerLecture("anim_automate"));
        AnimationAutomate.listPreCharge.Clear(); // read again in full: appending would count every animation twice in a later report
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<AnimationAutomate>("Animation", lireEnsembleAnimation.recupTableauJson(), AnimationAutomate.listPreCharge, dialog, popupChargement))
        {
            FonctionDebug.Log("erreur chargement des animations");
        }


        LectureBDD lireGrosseEnsembleQuestionDuNouveauTypeDeLaBDD = gameObject.AddComponent<LectureBDD>();

        popupChargement.Open("Lecture question BDD");
        // Fills QuestionEnLigne.listToutesLesQuestionsBDD, which compilationContenusCree scans for
        // each establishment.
        yield return StartCoroutine(lireGrosseEnsembleQuestionDuNouveauTypeDeLaBDD.lectureToutesQuestionsBDDpourModeration(null));

        popupChargement.Open();
        // calcul des totaux
        // calcul du nombre d'utilisation des module
        tabNbAnimationSortieParModule = new int[ModuleJeu.listPreCharge.Count];
        // The counters start at zero; new int arrays already hold zeros, and the loops keep that
        // explicit.
        for (int i=0; i< tabNbAnimationSortieParModule.Length; i++)
        {
            tabNbAnimationSortieParModule[i] = 0;
        }

        tabNbAnimationSortieParFormulaire = new int[FormulaireJeu.listPreCharge.Count];
        for (int i=0; i< FormulaireJeu.listPreCharge.Count; i++)
        {
            tabNbAnimationSortieParFormulaire[i] = 0;
        }

        // Counts animations created by the establishments themselves: only private states, no
        // owning group (idGroupement -1), and inside the period when its toggle is on. An
        // animation adds one to every module whose form list contains its form, but to at most one
        // form.
        for (int i = 0; i < AnimationAutomate.listPreCharge.Count; i++)
        {
            AnimationAutomate tempAnimation = AnimationAutomate.listPreCharge[i];
            if (tempAnimation != null)
            {
                int tempEtat = tempAnimation.recupEtat();
                if (tempEtat == (int)AnimationAutomate.Etat.PRIVE || tempEtat == (int)AnimationAutomate.Etat.PRIVE_RECUPEREE_GROUPEMENT)
                {
                    if (tempAnimation.idGroupement == -1) // si cette animation n'est pas la propriété d'un groupement donc que c'est bien une animation créé par el'etablissement
                    {
                        if (!toggleAnimationSortiePendantLaPeriode.isOn || !(DateFiltre.date1StrictementPlusAncienne(tempAnimation.dateCreation, dateDebutStat) || DateFiltre.date1StrictementPlusAncienne(dateFinStat, tempAnimation.dateCreation)))
                        {
                            for (int j = 0; j < ModuleJeu.listPreCharge.Count; j++)// compte le nombre d'animation sortie de chaque module
                            {
                                if (ModuleJeu.listPreCharge[j].listFormulaire.Contains(tempAnimation.idFormulaire))
                                {
                                    tabNbAnimationSortieParModule[j]++;
                                }
                            }

                            for (int j = 0; j < FormulaireJeu.listPreCharge.Count; j++)// compte le nombre d'animation sortie de chaque cat JDR
                            {
                                if (AnimationAutomate.listPreCharge[i].idFormulaire == FormulaireJeu.listPreCharge[j].ID)
                                {
                                    tabNbAnimationSortieParFormulaire[j]++;
                                    break;
                                }
                            }

                        }
                    }
                }

            }
        }
        popupChargement.Open();

        // Establishments in sector "SIEGE" are removed from the list and the index is stepped back
        // so the next one is not skipped. Each other establishment gets one new empty entry in
        // each per-establishment list before compilationDonneesEtablissement fills the last entry,
        // which keeps those lists aligned with listEtablissementPourRapport.
        for (int i = 0; i < listEtablissementPourRapport.Count; i++)// recup de toutes les animations de l'etablissement
        {
            popupChargement.Open("chargement donnees etablissement : " + listEtablissementPourRapport[i].raisonSocial);
            if (listEtablissementPourRapport[i].secteur != "SIEGE")
            {
                if (!listSecteurDansRapport.Contains(listEtablissementPourRapport[i].secteur))
                {
                    listSecteurDansRapport.Add(listEtablissementPourRapport[i].secteur);
                }
                listAnimationEtablissement.Add(new List<AnimationAutomate>());
                listPlaylistEtablissement.Add(new List<AnimationAutomate>());
                listQuestionEtablissement.Add(new List<QuestionEnLigne>());
                indexMoisInscription.Add(-1);
                yield return StartCoroutine(compilationDonneesEtablissement(listEtablissementPourRapport[i]));
            }
            else
            {
                listEtablissementPourRapport.RemoveAt(i);
                i--;
            }

        }

        // Options are "Tous", then one per sector in listSecteurDansRapport order, which gives the
        // v-1 mapping used by calculDesFiltresEtablissement.
        List<string> siSecteurDropDown = new List<string>();
        siSecteurDropDown.Add("Tous");
        for (int i = 0; i < listSecteurDansRapport.Count; i++)
        {
            // An empty sector is shown as "-". calculDesFiltresEtablissement keeps, for it, the
            // establishments with an empty sector, and the sector totals match them too.
            if (listSecteurDansRapport[i] == "")
            {
                siSecteurDropDown.Add("-");
            }
            else
            {
                siSecteurDropDown.Add(listSecteurDansRapport[i]);
            }
        }

        // Replacing the options keeps the dropdown in step with the sector list built during this
        // load.
        ddChoixSecteur.ClearOptions();
        ddChoixSecteur.AddOptions(siSecteurDropDown);
    }

    /// <summary>
    /// Fills the last entry of each per-establishment list for one establishment; all three steps
    /// assume the caller has just appended those entries.
    /// </summary>
    private IEnumerator compilationDonneesEtablissement(Etablissement inEtablissement)
    {
        yield return StartCoroutine(compilationAnimationCree(inEtablissement));
        yield return StartCoroutine(compilationContenusCree(inEtablissement));
        yield return StartCoroutine(recupDonneesUtilisationAnimation(inEtablissement));

    }

    /// <summary>
    /// Keeps animations edited by one of the establishment's users, outside the PRIVE_PAS_PUBLIABLE
    /// and PRIVE_PUBLIABLE states, created on or after the start and strictly before the end. The
    /// Contains check stops an animation from being added twice when a user ID appears twice.
    /// </summary>
    private IEnumerator compilationAnimationCree(Etablissement inEtablissement)
    {
        // recup toutes les animations de l'etablissement
        for (int j = 0; j < inEtablissement.listIdUtilisateur.Count; j++)
        {
            for (int k = 0; k < AnimationAutomate.listPreCharge.Count; k++)
            {
                if (AnimationAutomate.listPreCharge[k] != null && AnimationAutomate.listPreCharge[k].idEditeur == inEtablissement.listIdUtilisateur[j])
                {
                    int tempEtat = AnimationAutomate.listPreCharge[k].recupEtat();
                    if (tempEtat != (int)AnimationAutomate.Etat.PRIVE_PAS_PUBLIABLE && tempEtat != (int)AnimationAutomate.Etat.PRIVE_PUBLIABLE)
                    {
                        if (!listAnimationEtablissement[listAnimationEtablissement.Count - 1].Contains(AnimationAutomate.listPreCharge[k]))
                        {
                            // A creation date equal to the start is accepted by the equality test,
                            // whereas a creation date equal to the end fails the strict test below
                            // and is left out.
                            if (DateFiltre.date1StrictementPlusAncienne(dateDebutStat, AnimationAutomate.listPreCharge[k].dateCreation) || DateFiltre.verifDateEgale(dateDebutStat, AnimationAutomate.listPreCharge[k].dateCreation))
                            {
                                if (DateFiltre.date1StrictementPlusAncienne(AnimationAutomate.listPreCharge[k].dateCreation, dateFinStat))
                                {
                                    listAnimationEtablissement[listAnimationEtablissement.Count - 1].Add(AnimationAutomate.listPreCharge[k]);
                                }
                            }
                        }
                    }
                }
            }
        }
        yield break;
    }

    /// <summary>
    /// Collects every question edited by one of the establishment's users, with no date test;
    /// Contains keeps duplicates out.
    /// </summary>
    private IEnumerator compilationContenusCree(Etablissement inEtablissement)
    {
        // creer dans rapport.
        for (int j = 0; j < inEtablissement.listIdUtilisateur.Count; j++)
        {
            for (int k = 0; k < QuestionEnLigne.listToutesLesQuestionsBDD.Count; k++)
            {
                if (QuestionEnLigne.listToutesLesQuestionsBDD[k] != null && QuestionEnLigne.listToutesLesQuestionsBDD[k].ID_editeur == inEtablissement.listIdUtilisateur[j])
                {
                    if (!listQuestionEtablissement[listQuestionEtablissement.Count - 1].Contains(QuestionEnLigne.listToutesLesQuestionsBDD[k]))
                    {
                        listQuestionEtablissement[listQuestionEtablissement.Count - 1].Add(QuestionEnLigne.listToutesLesQuestionsBDD[k]);
                    }
                }
            }
        }
        yield break;
    }

    /// <summary>
    /// Finds the registration month from tickets. The first ticket of type 3 for this establishment
    /// whose subject contains neither "CGS" nor "Expiration" decides, and the search stops there.
    /// </summary>
    private IEnumerator recupDonneesUtilisationAnimation(Etablissement inEtablissement)
    {
        // recherche du mois d'inscription dans les tickets d'envoi
        indexMoisInscription[indexMoisInscription.Count - 1] = -1;
        for (int j = 0; j < Ticket.listPreCharge.Count; j++)
        {
            if (Ticket.listPreCharge[j].idTypeTicket == 3 && Ticket.listPreCharge[j].idEtablissement == inEtablissement.ID && !Ticket.listPreCharge[j].sujet.Contains("CGS") && !Ticket.listPreCharge[j].sujet.Contains("Expiration"))
            {
                // An unset emission date, or one before the report start, leaves the value at -1.
                if (!DateFiltre.verifDateChoisi(Ticket.listPreCharge[j].datePremiereEmission) || DateFiltre.date1StrictementPlusAncienne(Ticket.listPreCharge[j].datePremiereEmission, dateDebutStat))
                {
                    indexMoisInscription[indexMoisInscription.Count - 1] = -1;
                    break;
                }
                else
                {
                    int nbJour = DateFiltre.jourDate1MoinDate2(Ticket.listPreCharge[j].datePremiereEmission, dateDebutStat);
                    // Rounds to the nearest 30-day month: 44 days gives (44+15)/30 = 1, while 45
                    // days gives 60/30 = 2.
                    indexMoisInscription[indexMoisInscription.Count - 1] = (nbJour + 15) / 30; // arrondi au mois entier le plus proche
                }
                break;
            }
        }
        yield break;
    }

    /// <summary>
    /// Aggregates the usages of each shown establishment into total, weekend, monthly, weekday,
    /// module, form, theme and per-game stats, then derives sector totals. Every container is
    /// rebuilt here, so the method can run again on each filter change.
    /// </summary>
    private IEnumerator traitementDesDonnees()// les donnees de tous les etablissements on été ajoutée dans les listes nécessaires, 
    {

        AnimationAutomate anim = null;
        TripleStatRapport tempStatRapport;
        int siNumMois = 0;// le numero du mois comptabilise ( entre 0 et 11) pour stat d'utilisation d'animation
        int tempMinute = 0;// temps ne pas dépasser le temps maxi d'une animation (2 heures)
        totalAnimationsCrees = 0;
        totalQuestionsCrees = 0;
        tripleStatTotal = new TripleStatRapport();
        // Stats created in this method receive the listIndexEtablissementAafficher object itself
        // as listToutEtablissement, so they share one set of shown establishments.
        tripleStatTotal.listToutEtablissement = listIndexEtablissementAafficher;
        tripleStatWeekend = new TripleStatRapport();
        tripleStatWeekend.listToutEtablissement = listIndexEtablissementAafficher;
        tripleStatParEtablissementTotal.Clear();
        tripleStatParEtablissementWeekend.Clear();
        nombreHeureDutilisationEtablissementParJourSemaine.Clear();
       
        tripleStatParEtablissementParMois.Clear();
        tripleStatParEtablissementParMoisWeekend.Clear();

        listTripleStatParFormulaire.Clear();
        for (int i = 0; i < FormulaireJeu.listPreCharge.Count; i++)
        {
            listTripleStatParFormulaire.Add(new TripleStatRapport());
            listTripleStatParFormulaire[i].listToutEtablissement = listIndexEtablissementAafficher;
        }
        // Six culture G slots are appended after the forms, and their positions are saved so that
        // usages with culture G animation IDs can reach them.
        indexFormulaireCultureGquizz = listTripleStatParFormulaire.Count;
        listTripleStatParFormulaire.Add(new TripleStatRapport());
        listTripleStatParFormulaire[indexFormulaireCultureGquizz].listToutEtablissement = listIndexEtablissementAafficher;
        indexFormulaireCultureGbam = listTripleStatParFormulaire.Count;
        listTripleStatParFormulaire.Add(new TripleStatRapport());
        listTripleStatParFormulaire[indexFormulaireCultureGbam].listToutEtablissement = listIndexEtablissementAafficher;
        indexFormulaireCultureGmotsCroises = listTripleStatParFormulaire.Count;
        listTripleStatParFormulaire.Add(new TripleStatRapport());
        listTripleStatParFormulaire[indexFormulaireCultureGmotsCroises].listToutEtablissement = listIndexEtablissementAafficher;
        indexFormulaireCultureGindice = listTripleStatParFormulaire.Count;
        listTripleStatParFormulaire.Add(new TripleStatRapport());
        listTripleStatParFormulaire[indexFormulaireCultureGindice].listToutEtablissement = listIndexEtablissementAafficher;
        indexFormulaireCultureGdlp = listTripleStatParFormulaire.Count;
        listTripleStatParFormulaire.Add(new TripleStatRapport());
        listTripleStatParFormulaire[indexFormulaireCultureGdlp].listToutEtablissement = listIndexEtablissementAafficher;
        indexFormulaireCultureGmelomots = listTripleStatParFormulaire.Count;
        listTripleStatParFormulaire.Add(new TripleStatRapport());
        listTripleStatParFormulaire[indexFormulaireCultureGmelomots].listToutEtablissement = listIndexEtablissementAafficher;

        listTripleStatParModule.Clear();
        for (int i=0; i< ModuleJeu.listPreCharge.Count; i++)
        {
            listTripleStatParModule.Add(new TripleStatRapport());
            listTripleStatParModule[i].listToutEtablissement = listIndexEtablissementAafficher;
        }
        // Six extra module slots follow the ModuleJeu entries: quizz actu, culture G, editable
        // gazette, normal gazette, jukebox and remue méninge.
        indexModuleQuizzActu = listTripleStatParModule.Count;
        listTripleStatParModule.Add(new TripleStatRapport());
        listTripleStatParModule[indexModuleQuizzActu].listToutEtablissement = listIndexEtablissementAafficher;
        indexModuleCultureG = listTripleStatParModule.Count;
        listTripleStatParModule.Add(new TripleStatRapport());
        listTripleStatParModule[indexModuleCultureG].listToutEtablissement = listIndexEtablissementAafficher;
        indexModuleGazetteEditable = listTripleStatParModule.Count;
        listTripleStatParModule.Add(new TripleStatRapport());
        listTripleStatParModule[indexModuleGazetteEditable].listToutEtablissement = listIndexEtablissementAafficher;
        indexModuleGazetteNormal = listTripleStatParModule.Count;
        listTripleStatParModule.Add(new TripleStatRapport());
        listTripleStatParModule[indexModuleGazetteNormal].listToutEtablissement = listIndexEtablissementAafficher;
        indexModuleJukebox = listTripleStatParModule.Count;
        listTripleStatParModule.Add(new TripleStatRapport());
        listTripleStatParModule[indexModuleJukebox].listToutEtablissement = listIndexEtablissementAafficher;
        indexModuleRemueMeninge = listTripleStatParModule.Count;
        listTripleStatParModule.Add(new TripleStatRapport());
        listTripleStatParModule[indexModuleRemueMeninge].listToutEtablissement = listIndexEtablissementAafficher;

        listTripleStatParTheme.Clear();
        listNbAnimationParTheme.Clear();
        listIdThemesUtiliseesSurAnimation.Clear();

        // recup de toutes les thématiques concernées et comptage du nombre d'utilisation
        for (int i=0; i < AnimationAutomate.listPreCharge.Count; i++)
        {
            AnimationAutomate tempAnimationAutomate = AnimationAutomate.listPreCharge[i];
            // Counts, per theme, the catalogue animations carrying it, subject to the period
            // toggle; the order in which themes first appear sets their position in the three
            // parallel theme lists.
            if (tempAnimationAutomate != null && tempAnimationAutomate.isInCatalogue() && tempAnimationAutomate.listThemes != null)
            {
                if (!toggleAnimationSortiePendantLaPeriode.isOn || !(DateFiltre.date1StrictementPlusAncienne(tempAnimationAutomate.dateCreation, dateDebutStat) || DateFiltre.date1StrictementPlusAncienne(dateFinStat, tempAnimationAutomate.dateCreation)))
                {
                    for (int j = 0; j < tempAnimationAutomate.listThemes.Count; j++)
                    {
                        int tempInt = listIdThemesUtiliseesSurAnimation.IndexOf(tempAnimationAutomate.listThemes[j]);
                        if (tempInt == -1)
                        {
                            listIdThemesUtiliseesSurAnimation.Add(tempAnimationAutomate.listThemes[j]);
                            listNbAnimationParTheme.Add(1);
                        }
                        else
                        {
                            listNbAnimationParTheme[tempInt]++;
                        }
                    }
                }
            }
        }

        // One stats slot per theme found, at the same position as its ID.
        for (int i =0; i< listIdThemesUtiliseesSurAnimation.Count; i++)
        {
            listTripleStatParTheme.Add(new TripleStatRapport());
            listTripleStatParTheme[listTripleStatParTheme.Count - 1].listToutEtablissement = listIndexEtablissementAafficher;
        }

        // A new dictionary on each run, so per-game stats never carry over between runs.
        tripleStatUtilisationParJeux = new Dictionary<int, TripleStatRapport>();

        listIdAnimationRemueMeninge.Clear();
        for (int i=0; i<RemueMeninge.listPreCharge.Count; i++)
        {
            if (RemueMeninge.listPreCharge[i] != null)
            {
                for (int j = 0; j < RemueMeninge.listPreCharge[i].listIdAnimation.Count; j++)
                {
                    listIdAnimationRemueMeninge.Add(RemueMeninge.listPreCharge[i].listIdAnimation[j]);
                }
            }
        }
        // Fixed IDs are appended after those of RemueMeninge.listPreCharge; duplicates do not
        // change the result of the Contains tests that use this list.
        listIdAnimationRemueMeninge.Add(RemueMeninge.ID_ANIMATION_TASK_MENINGE);// on rajoute task meninge
        listIdAnimationRemueMeninge.Add(353);// on rajoute quel est mon maître
        listIdAnimationRemueMeninge.Add(RemueMeninge.ID_ANIMATION_TACHE_MENINGE);// on rajoute tache meninge

        listIdAnimationRemueMeninge.Add(390);

        yield return null;

        FonctionDebug.Log(listIndexEtablissementAafficher.Count + " etablissements dans traitement");
        // k is the position among shown establishments. Each pass appends one entry to every
        // per-establishment stats list, so the entry reached through Count - 1 during the pass
        // belongs to listIndexEtablissementAafficher[k].
        for (int k = 0; k < listIndexEtablissementAafficher.Count; k++)
        {
            // Progress is k out of the shown count, for example 3 of 12 gives 25 percent; the
            // yield lets the popup redraw.
            popupChargement.Open("Traitement des données filtrées " + FonctionTexte.afficherTextePourcentage((float)k / listIndexEtablissementAafficher.Count * 100f));
            yield return null;
            tripleStatParEtablissementTotal.Add(new TripleStatRapport());
            tripleStatParEtablissementWeekend.Add(new TripleStatRapport());
            nombreHeureDutilisationEtablissementParJourSemaine.Add(new int[7]);
            tripleStatParEtablissementParMois.Add(new TripleStatRapport[nbMoisRapport]);
            tripleStatParEtablissementParMoisWeekend.Add(new TripleStatRapport[nbMoisRapport]);

            totalAnimationsCrees += listAnimationEtablissement[listIndexEtablissementAafficher[k]].Count;
            totalQuestionsCrees += listQuestionEtablissement[listIndexEtablissementAafficher[k]].Count;

            // The month slots are filled with new objects because a new array holds nulls.
            for (int i = 0; i < tripleStatParEtablissementParMois[tripleStatParEtablissementParMois.Count - 1].Length; i++)
            {
                tripleStatParEtablissementParMois[tripleStatParEtablissementParMois.Count - 1][i] = new TripleStatRapport(); // instanciation sinon NULL
                tripleStatParEtablissementParMois[tripleStatParEtablissementParMois.Count - 1][i].listToutEtablissement = listIndexEtablissementAafficher;

                tripleStatParEtablissementParMoisWeekend[tripleStatParEtablissementParMoisWeekend.Count - 1][i] = new TripleStatRapport(); // instanciation sinon NULL
                tripleStatParEtablissementParMoisWeekend[tripleStatParEtablissementParMoisWeekend.Count - 1][i].listToutEtablissement = listIndexEtablissementAafficher;
            }

            // Usages of this establishment between dateDebutStat and dateFinStat; a null result
            // adds nothing for it.
            ListAncienneUtilisation lAU = LectureToutesUtilisations.recupListAncienneUtilisationVsIdEtablissement(listEtablissementPourRapport[listIndexEtablissementAafficher[k]].ID, dateDebutStat, dateFinStat);
            if (lAU != null)
            {
                for (int i = 0; i < lAU.listAncienneUtilisationAnimation.Count; i++)
                {
                    // Usages rejected by the filter are only printed to the log.
                    if (utilisationCorrespondAuFiltre(lAU.listAncienneUtilisationAnimation[i]))
                    {

                        tempMinute = lAU.listAncienneUtilisationAnimation[i].nbMinuteAnimation;
                        // Usages of zero or negative minutes are skipped entirely. Example: 150
                        // minutes is capped to 120 and counts as an activity; 5 minutes adds 5
                        // minutes but no activity, because the count needs more than
                        // nbMinuteMinPourAnimation.
                        if (tempMinute > 0)
                        {
                            if (tempMinute > tempsMaxUtilisationAnimation)
                            {
                                tempMinute = tempsMaxUtilisationAnimation;
                            }
                            tripleStatTotal.nbMinuteUtilisation += tempMinute;
                            tripleStatParEtablissementTotal[tripleStatParEtablissementTotal.Count - 1].nbMinuteUtilisation += tempMinute;
                            // The activity count and the set of establishments having used are
                            // updated only above the minimum, and the set stores indexes into
                            // listEtablissementPourRapport.
                            if (tempMinute > nbMinuteMinPourAnimation)
                            {
                                tripleStatParEtablissementTotal[tripleStatParEtablissementTotal.Count - 1].nbUtilisation++;
                                tripleStatTotal.nbUtilisation++;
                                if (!tripleStatTotal.listEtablissementAyantUtilise.Contains(listIndexEtablissementAafficher[k]))
                                {
                                    tripleStatTotal.listEtablissementAyantUtilise.Add(listIndexEtablissementAafficher[k]);
                                }
                            }

                            // Month slot relative to the start: a start in month 11 of year Y and
                            // a usage in month 2 of Y+1 give 12 + 2 - 11 = 3. Slots outside 0 to
                            // nbMoisRapport-1 are clamped to the first or last month.
                            siNumMois = (lAU.listAncienneUtilisationAnimation[i].dateAnimation.annee - dateDebutStat.annee) * 12 + (lAU.listAncienneUtilisationAnimation[i].dateAnimation.mois) - dateDebutStat.mois;

                            if (siNumMois < 0)// si l'animation à été utilisé au cours d'un mois non comptabilisé dans le rapport on on prendra la premiere case
                            {
                                siNumMois = 0;
                            }
                            else if (siNumMois > nbMoisRapport-1)
                            {
                                siNumMois = nbMoisRapport-1;
                            }

                            tripleStatParEtablissementParMois[tripleStatParEtablissementParMois.Count - 1][siNumMois].nbMinuteUtilisation += tempMinute;
                            if (tempMinute > nbMinuteMinPourAnimation)
                            {
                                tripleStatParEtablissementParMois[tripleStatParEtablissementParMois.Count - 1][siNumMois].nbUtilisation++;
                                if (!tripleStatParEtablissementParMois[tripleStatParEtablissementParMois.Count - 1][siNumMois].listEtablissementAyantUtilise.Contains(listIndexEtablissementAafficher[k]))
                                {
                                    tripleStatParEtablissementParMois[tripleStatParEtablissementParMois.Count - 1][siNumMois].listEtablissementAyantUtilise.Add(listIndexEtablissementAafficher[k]);
                                }
                            }

                            // calcul utilisation par jour
                            int tempJourSemaine = lAU.listAncienneUtilisationAnimation[i].dateAnimation.recupJourSemaine();
                            // recupJourSemaine indexes the 7-slot weekday array, and indexes 5 and
                            // 6 count as the weekend below.
                            nombreHeureDutilisationEtablissementParJourSemaine[nombreHeureDutilisationEtablissementParJourSemaine.Count - 1][tempJourSemaine] += tempMinute;

                            // Weekend usages feed the overall, per-establishment and monthly
                            // weekend stats, with the same activity threshold as the totals.
                            if (tempJourSemaine >= 5)// est ce en weekend
                            {
                                tripleStatWeekend.nbMinuteUtilisation += tempMinute;
                                tripleStatParEtablissementWeekend[tripleStatParEtablissementWeekend.Count - 1].nbMinuteUtilisation += tempMinute;
                                tripleStatParEtablissementParMoisWeekend[tripleStatParEtablissementParMoisWeekend.Count - 1][siNumMois].nbMinuteUtilisation += tempMinute;
                                if (tempMinute > nbMinuteMinPourAnimation)
                                {
                                    tripleStatParEtablissementWeekend[tripleStatParEtablissementWeekend.Count - 1].nbUtilisation++;
                                    tripleStatWeekend.nbUtilisation++;
                                    tripleStatParEtablissementParMoisWeekend[tripleStatParEtablissementParMoisWeekend.Count - 1][siNumMois].nbUtilisation++;
                                    if (!tripleStatParEtablissementParMoisWeekend[tripleStatParEtablissementParMoisWeekend.Count - 1][siNumMois].listEtablissementAyantUtilise.Contains(listIndexEtablissementAafficher[k]))
                                    {
                                        tripleStatParEtablissementParMoisWeekend[tripleStatParEtablissementParMoisWeekend.Count - 1][siNumMois].listEtablissementAyantUtilise.Add(listIndexEtablissementAafficher[k]);
                                    }
                                    if (!tripleStatWeekend.listEtablissementAyantUtilise.Contains(listIndexEtablissementAafficher[k]))
                                    {
                                        tripleStatWeekend.listEtablissementAyantUtilise.Add(listIndexEtablissementAafficher[k]);
                                    }
                                }
                            }

                            // Culture G and gazette usages are identified by idUtilisateur and
                            // credited to their module slot. anim is set to null so that the form,
                            // theme and per-game steps below skip them, rather than reusing the
                            // animation of a previous usage.
                            if (lAU.listAncienneUtilisationAnimation[i].idUtilisateur == -4)// animation culture généale
                            {
                                listTripleStatParModule[indexModuleCultureG].ajoutMinuteEtablissement(tempMinute, listIndexEtablissementAafficher[k]);
                                anim = null;
                                // For culture G, the animation ID selects one of the six culture G
                                // form slots; any other ID counts toward the module only.
                                if (lAU.listAncienneUtilisationAnimation[i].idAnimation == -21)
                                {
                                    listTripleStatParFormulaire[indexFormulaireCultureGquizz].ajoutMinuteEtablissement(tempMinute, listIndexEtablissementAafficher[k]);
                                }
                                else if (lAU.listAncienneUtilisationAnimation[i].idAnimation == -22)
                                {
                                    listTripleStatParFormulaire[indexFormulaireCultureGbam].ajoutMinuteEtablissement(tempMinute, listIndexEtablissementAafficher[k]);
                                }
                                else if (lAU.listAncienneUtilisationAnimation[i].idAnimation == -23)
                                {
                                    listTripleStatParFormulaire[indexFormulaireCultureGmotsCroises].ajoutMinuteEtablissement(tempMinute, listIndexEtablissementAafficher[k]);
                                }
                                else if (lAU.listAncienneUtilisationAnimation[i].idAnimation == -24)
                                {
                                    listTripleStatParFormulaire[indexFormulaireCultureGindice].ajoutMinuteEtablissement(tempMinute, listIndexEtablissementAafficher[k]);
                                }
                                else if (lAU.listAncienneUtilisationAnimation[i].idAnimation == -25)
                                {
                                    listTripleStatParFormulaire[indexFormulaireCultureGdlp].ajoutMinuteEtablissement(tempMinute, listIndexEtablissementAafficher[k]);
                                }
                                else if (lAU.listAncienneUtilisationAnimation[i].idAnimation == -20)
                                {
                                    listTripleStatParFormulaire[indexFormulaireCultureGmelomots].ajoutMinuteEtablissement(tempMinute, listIndexEtablissementAafficher[k]);
                                }
                            }
                            else if (lAU.listAncienneUtilisationAnimation[i].idUtilisateur == -5)// animation gazette editable
                            {
                                listTripleStatParModule[indexModuleGazetteEditable].ajoutMinuteEtablissement(tempMinute, listIndexEtablissementAafficher[k]);
                                anim = null;
                            }
                            else if (lAU.listAncienneUtilisationAnimation[i].idUtilisateur == -3)// animation gazette normal
                            {
                                listTripleStatParModule[indexModuleGazetteNormal].ajoutMinuteEtablissement(tempMinute, listIndexEtablissementAafficher[k]);
                                anim = null;
                            }
                            else
                            {
                                // Other usages need their animation. A permanent remue méninge
                                // animation missing from the preloaded list is rebuilt and passed
                                // to AnimationAutomate.ajoutNewAnimationAutomate; the display step
                                // later looks remue méninge keys up with
                                // recupAnimationAutomatePrecharge.
                                anim = AnimationAutomate.recupAnimationAutomatePrecharge(lAU.listAncienneUtilisationAnimation[i].idAnimation);

                                if (anim == null)
                                {
                                    if (RemueMeninge.isIdAnimationPermanenteRemueMeninge(lAU.listAncienneUtilisationAnimation[i].idAnimation))
                                    {
                                        anim = RemueMeninge.recupAnimationPermanteVsId(lAU.listAncienneUtilisationAnimation[i].idAnimation);
                                        AnimationAutomate.ajoutNewAnimationAutomate(anim);
                                    }
                                }
                            }


                            // An unknown animation still adds to the totals above, but to no
                            // module, form, theme or game.
                            if (anim != null)
                            {
                                // Form slot: the first form whose ID matches the animation's form.
                                for (int j = 0; j < FormulaireJeu.listPreCharge.Count; j++)
                                {
                                    if (FormulaireJeu.listPreCharge[j].ID == anim.idFormulaire)
                                    {
                                        listTripleStatParFormulaire[j].ajoutMinuteEtablissement(tempMinute, listIndexEtablissementAafficher[k]);
                                        break;
                                    }
                                }

                                // At most one module slot gets the minutes, tested in order: quizz
                                // actu, remue méninge IDs, jukebox, then the first module listing
                                // the form.
                                if (anim.idFormulaire == FormulaireJeu.ID_FORMULAIRE_QUIZZ_ACTU)// recup des quizz actu
                                {
                                    listTripleStatParModule[indexModuleQuizzActu].ajoutMinuteEtablissement(tempMinute, listIndexEtablissementAafficher[k]);
                                }
                                else if (listIdAnimationRemueMeninge.Contains(anim.ID))
                                {
                                    listTripleStatParModule[indexModuleRemueMeninge].ajoutMinuteEtablissement(tempMinute, listIndexEtablissementAafficher[k]);
                                }
                                else if (anim.idFormulaire == FormulaireJeu.ID_FORMULAIRE_JUKEBOX) // on est dans un jukebox;
                                {
                                    listTripleStatParModule[indexModuleJukebox].ajoutMinuteEtablissement(tempMinute, listIndexEtablissementAafficher[k]);
                                }
                                else // dans les autres modules
                                {
                                    for (int j = 0; j < ModuleJeu.listPreCharge.Count; j++)// recup le type Module precisement pour stat des module
                                    {
                                        if (ModuleJeu.listPreCharge[j].listFormulaire.Contains(anim.idFormulaire))
                                        {
                                            listTripleStatParModule[j].ajoutMinuteEtablissement(tempMinute, listIndexEtablissementAafficher[k]);
                                            break;
                                        }
                                    }
                                }


                                // Theme stats only cover catalogue animations; a theme absent from
                                // the counting pass, for example one seen only on animations
                                // excluded by the period toggle, is ignored.
                                if (anim.isInCatalogue())
                                {
                                    for (int j = 0; j < anim.listThemes.Count; j++)
                                    {
                                        int tempInt = listIdThemesUtiliseesSurAnimation.IndexOf(anim.listThemes[j]);
                                        if (tempInt >= 0)
                                        {
                                            listTripleStatParTheme[tempInt].nbMinuteUtilisation += tempMinute;
                                            if (tempMinute > nbMinuteMinPourAnimation)
                                            {
                                                listTripleStatParTheme[tempInt].nbUtilisation++;
                                                if (!listTripleStatParTheme[tempInt].listEtablissementAyantUtilise.Contains(listIndexEtablissementAafficher[k]))
                                                {
                                                    listTripleStatParTheme[tempInt].listEtablissementAyantUtilise.Add(listIndexEtablissementAafficher[k]);
                                                }
                                            }
                                        }
                                    }
                                }

                                //liste tripleStat par animation
                                if (anim.recupEtat() == (int)AnimationAutomate.Etat.PRIVE_RECUPEREE_GROUPEMENT || anim.recupEtat() == (int)AnimationAutomate.Etat.PRIVE || (listIdAnimationRemueMeninge.Contains(anim.ID)) || (RemueMeninge.isIdAnimationPermanenteRemueMeninge(lAU.listAncienneUtilisationAnimation[i].idAnimation)))// si animations privées ou remue meninges
                                {
                                    // Private, group-recovered private and remue méninge
                                    // animations get one entry each under their own ID. Animations
                                    // that are public and in none of these cases get no per-game
                                    // entry.
                                    if (tripleStatUtilisationParJeux.TryGetValue(anim.ID, out tempStatRapport))
                                    {
                                        tempStatRapport.nbMinuteUtilisation += tempMinute;
                                        if (tempMinute > nbMinuteMinPourAnimation)
                                        {
                                            tempStatRapport.nbUtilisation++;
                                            if (!tempStatRapport.listEtablissementAyantUtilise.Contains(listIndexEtablissementAafficher[k]))
                                            {
                                                tempStatRapport.listEtablissementAyantUtilise.Add(listIndexEtablissementAafficher[k]);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        TripleStatRapport tempStat = new TripleStatRapport();
                                        tempStat.nbMinuteUtilisation = tempMinute;
                                        if (tempMinute > nbMinuteMinPourAnimation)
                                        {
                                            tempStat.nbUtilisation++;
                                            tempStat.listEtablissementAyantUtilise.Add(listIndexEtablissementAafficher[k]);
                                        }
                                        tempStat.listToutEtablissement = listIndexEtablissementAafficher;
                                        tripleStatUtilisationParJeux.Add(anim.ID, tempStat);
                                    }
                                }
                                else if (!anim.isPublic())
                                {
                                    // Dans les animations clients dans notre cas les quizz
                                    if (tripleStatUtilisationParJeux.TryGetValue(-anim.idFormulaire, out tempStatRapport))
                                    {
                                        // Other non-public animations are pooled per form under
                                        // the key -idFormulaire; form 7, for example, is stored
                                        // under -7, which affichageDesDonnees turns back into form
                                        // 7.
                                        tempStatRapport.nbMinuteUtilisation += tempMinute;
                                        if (tempMinute > nbMinuteMinPourAnimation)
                                        {
                                            tempStatRapport.nbUtilisation++;
                                            if (!tempStatRapport.listEtablissementAyantUtilise.Contains(listIndexEtablissementAafficher[k]))
                                            {
                                                tempStatRapport.listEtablissementAyantUtilise.Add(listIndexEtablissementAafficher[k]);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        TripleStatRapport tempStat = new TripleStatRapport();
                                        tempStat.nbMinuteUtilisation = tempMinute;
                                        if (tempMinute > nbMinuteMinPourAnimation)
                                        {
                                            tempStat.nbUtilisation++;
                                            tempStat.listEtablissementAyantUtilise.Add(listIndexEtablissementAafficher[k]);
                                        }
                                        tempStat.listToutEtablissement = listIndexEtablissementAafficher;
                                        tripleStatUtilisationParJeux.Add(-anim.idFormulaire, tempStat);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // print writes to the Unity console, with the rejected usage serialised by
                        // JsonUtility.
                        print("Utilisation hors filtre : " + JsonUtility.ToJson( lAU.listAncienneUtilisationAnimation[i] ) );
                    }
                }
            }
        }


        //calcul stat par secteur
        // rebuilt at each generation, over the establishments that pass the filters
        {
            tripleStatParSecteurTotal.Clear();
            tripleStatParSecteurWE.Clear();

            // For each sector, sums the totals of its shown establishments; an establishment
            // counts as having used when it has at least one activity.
            for (int i = 0; i < listSecteurDansRapport.Count; i++)
            {
                tripleStatParSecteurTotal.Add(new TripleStatRapport());
                tripleStatParSecteurWE.Add(new TripleStatRapport());
                for (int j=0; j< listEtablissementPourRapport.Count; j++)
                {
                    // The establishment index j here refers to listEtablissementPourRapport, k to its
                    // usage totals; "-" matches establishments with an empty sector.
                    int k = listIndexEtablissementAafficher.IndexOf(j);
                    // k < 0 means the establishment was filtered out, so it adds nothing to its
                    // sector.
                    if (k >= 0 && (listEtablissementPourRapport[j].secteur == listSecteurDansRapport[i] || (listEtablissementPourRapport[j].secteur == "" && listSecteurDansRapport[i] == "-" ) ))
                    {
                        // Sector stats fill their own listToutEtablissement with j, instead of
                        // sharing listIndexEtablissementAafficher.
                        tripleStatParSecteurTotal[i].listToutEtablissement.Add(j);
                        tripleStatParSecteurWE[i].listToutEtablissement.Add(j);

                        tripleStatParSecteurTotal[i].nbMinuteUtilisation += tripleStatParEtablissementTotal[k].nbMinuteUtilisation;
                        tripleStatParSecteurTotal[i].nbUtilisation += tripleStatParEtablissementTotal[k].nbUtilisation;

                        tripleStatParSecteurWE[i].nbMinuteUtilisation += tripleStatParEtablissementWeekend[k].nbMinuteUtilisation;
                        tripleStatParSecteurWE[i].nbUtilisation += tripleStatParEtablissementWeekend[k].nbUtilisation;

                        if (tripleStatParEtablissementTotal[k].nbUtilisation > 0)
                        {
                            tripleStatParSecteurTotal[i].listEtablissementAyantUtilise.Add(j);
                        }

                        if (tripleStatParEtablissementWeekend[k].nbUtilisation > 0)
                        {
                            tripleStatParSecteurWE[i].listEtablissementAyantUtilise.Add(j);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Destroys the UI rows of the previous run; entries already destroyed compare equal to null in
    /// Unity and are skipped.
    /// </summary>
    private void suppressionAncienneDonnees()
    {
        for (int i = 0; i < listObjetAreset.Count; i++)
        {
            if (listObjetAreset[i] != null)
            {
                Destroy(listObjetAreset[i]);
            }
        }
        listObjetAreset.Clear();
    }

    /// <summary>
    /// Instantiates UI rows from the stats of traitementDesDonnees: per-game rows, headline
    /// buttons, monthly gauges, theme rows, module or form rows, establishment or history rows and
    /// sector rows. Each row goes into listObjetAreset. The coroutine ends by loading the image of
    /// the group of the first establishment in the list.
    /// </summary>
    private IEnumerator affichageDesDonnees()
    {
        AnimationAutomate tempAnim=null;
        FormulaireJeu tempFormulaire=null;
        float tempFloat = 0, tempFloatWeekEnd = 0; // permet tous les type d'affichage
        int nbAnimationModule = 0;
        // les jeux
        foreach (KeyValuePair<int, TripleStatRapport> kvp in tripleStatUtilisationParJeux)
        {
            // Only stats for which auMoinsUnQuartHeure is true get a row; the same test gates the
            // theme, module and form rows.
            if (kvp.Value.auMoinsUnQuartHeure())
            {
                GameObject tempGameObject = Instantiate(afficheurJeu, supportStatParJeux.transform);
                tempGameObject.SetActive(true);

                // Remue méninge keys are tested first; their rows carry no rating or creation date
                // and hide fondCreation.
                if (listIdAnimationRemueMeninge.Contains(kvp.Key))
                {
                    tempAnim = AnimationAutomate.recupAnimationAutomatePrecharge(kvp.Key);
                    tempGameObject.GetComponent<Mc_afficheurJeuRapport>().init(tempAnim.nom, "Remue méninge", kvp.Value, 0, null); // on a pas de date de creation
                    tempGameObject.transform.Find("fondCreation").gameObject.SetActive(false);

                }
                else
                {

                    // A key above zero is a single animation. Any other key is a negated form ID,
                    // shown as one row per form with fondCreation visible and a new
                    // AnimationAutomate named "Création" providing the row name.
                    if ( kvp.Key>0)
                    {
                        tempAnim = AnimationAutomate.recupAnimationAutomatePrecharge(kvp.Key);
                        tempFormulaire = FormulaireJeu.recupFormulairePrecharge(tempAnim.idFormulaire);
                        tempGameObject.transform.Find("fondCreation").gameObject.SetActive(false);
                    }
                    else
                    {
                        tempFormulaire = FormulaireJeu.recupFormulairePrecharge(-kvp.Key);
                        tempAnim = new AnimationAutomate();
                        tempAnim.nom = "Création";
                        tempGameObject.transform.Find("fondCreation").gameObject.SetActive(true);
                    }
                    // Without a matching form, the module name is a single space.
                    if (tempFormulaire != null)
                    {
                        tempGameObject.GetComponent<Mc_afficheurJeuRapport>().init(tempAnim.nom, tempFormulaire.nomModule, kvp.Value, NoteCommentaire.recupNoteMoyenneAnimation(tempAnim.ID, dateDebutStat, dateFinStat), tempAnim.dateCreation);
                    }
                    else
                    {
                        tempGameObject.GetComponent<Mc_afficheurJeuRapport>().init(tempAnim.nom, " ", kvp.Value, NoteCommentaire.recupNoteMoyenneAnimation(tempAnim.ID, dateDebutStat, dateFinStat), tempAnim.dateCreation);
                    }
                }
                

                listObjetAreset.Add(tempGameObject);
            }
        }

        popupChargement.Open();
        yield return null;
        for (int i=0; i< titreRapportActivite.Length; i++)
        {
            titreRapportActivite[i].text = "entre le " + dateDebutStat.recupDateTexte() + " et " + dateFinStat.recupDateTexte();
        }
        nombreEtablissementRapport.text = "Nombre d'établissements : " + listIndexEtablissementAafficher.Count.ToString();
        // The three filter buttons double as headline figures: hours, activities and participation
        // percentage, each with its weekend part.
        boutonPourFiltrerStat[0].transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = "Nombre d'heures d'utilisation : " + tripleStatTotal.ecrireNbHeureUtilisation() + "\nDont le week-end : " + tripleStatWeekend.ecrireNbHeureUtilisation();
        boutonPourFiltrerStat[1].transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = "Nombre d'activités : " + tripleStatTotal.nbUtilisation + "\nDont le week-end : " + tripleStatWeekend.nbUtilisation;
        boutonPourFiltrerStat[2].transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = "Taux de participation : "+ tripleStatTotal.ecrirePctEtablissement() +"\nDont le week-end : "+ tripleStatWeekend.ecrirePctEtablissement();

        // graphique premier affichage
        popupChargement.Open();
        yield return null;
        if (choixStatAafficher == 2)
        {
            legendeGraphique.text = "Nombre d'utilisations";
        }
        else if (choixStatAafficher == 3)
        {
            legendeGraphique.text = "Taux de participation ";
        }
        else
        {
            legendeGraphique.text = "Nombre d'heures ";
        }
        tempFloat = 0;
        tempFloatWeekEnd = 0;
        float localStatTotalAfficheMax = 0;
        // Scale is the largest monthly sum over shown establishments for the chosen metric.
        // Example: months summing to 300, 1200 and 600 minutes give a maximum of 1200, so the
        // gauges fill to 0.25, 1 and 0.5.
        for (int i = 0; i < nbMoisRapport; i++)// trouver le max de nb stat pour faire une calcul d'échelle
        {
            tempFloat = 0;
            for (int j = 0; j < tripleStatParEtablissementParMois.Count; j++)
            {
                if (choixStatAafficher == 2)
                {
                    tempFloat += tripleStatParEtablissementParMois[j][i].nbUtilisation;
                }
                else if (choixStatAafficher == 3)
                {
                    tempFloat += tripleStatParEtablissementParMois[j][i].recupTauxParticipation();
                }
                else
                {
                    tempFloat += tripleStatParEtablissementParMois[j][i].nbMinuteUtilisation;
                }
            }
            if (tempFloat > localStatTotalAfficheMax)
            {
                localStatTotalAfficheMax = tempFloat;
            }
        }
        if (localStatTotalAfficheMax == 0)
        {
            localStatTotalAfficheMax = 1; // no usage in the period: empty gauges
        }
        popupChargement.Open();
        yield return null;

        for (int i = 0; i < nbMoisRapport; i++)
        {
            // Month label: the start date advanced by i months, with the overflow carried into the
            // year; start month 11 plus 3 gives month 2 of the next year.
            DateFiltre tempDate = FonctionGeneral.Clone(dateDebutStat);
            tempDate.mois += i;
            while (tempDate.mois > 12)
            {
                tempDate.mois -= 12;
                tempDate.annee++;
            }
            tempFloat = 0;
            tempFloatWeekEnd = 0;

            for (int j = 0; j < tripleStatParEtablissementParMois.Count; j++)
            {
                if (choixStatAafficher == 2)
                {
                    tempFloat += tripleStatParEtablissementParMois[j][i].nbUtilisation;
                    tempFloatWeekEnd += tripleStatParEtablissementParMoisWeekend[j][i].nbUtilisation;

                }
                else if (choixStatAafficher == 3)
                {
                    tempFloat += tripleStatParEtablissementParMois[j][i].recupTauxParticipation();
                    tempFloatWeekEnd += tripleStatParEtablissementParMoisWeekend[j][i].recupTauxParticipation();
                }
                else
                {
                    tempFloat += tripleStatParEtablissementParMois[j][i].nbMinuteUtilisation;
                    tempFloatWeekEnd += tripleStatParEtablissementParMoisWeekend[j][i].nbMinuteUtilisation;
                }
                
            }

            GameObject tempGameObject = Instantiate(affichageHeureUtilisationParMois, supportGraphiqueHeureUtilisationParMois.transform);
            tempGameObject.SetActive(true);
            // The year is written as annee % 2000, under the month.
            tempGameObject.transform.Find("date").GetComponent<UnityEngine.UI.Text>().text = tempDate.mois + "\n/\n" + (tempDate.annee%2000);
            tempGameObject.transform.Find("Jauge").GetComponent<UnityEngine.UI.Image>().fillAmount = (tempFloat / localStatTotalAfficheMax);
            tempGameObject.transform.Find("JaugeWE").GetComponent<UnityEngine.UI.Image>().fillAmount = (tempFloatWeekEnd / localStatTotalAfficheMax);

            // For the hours metric, minutes are divided by 60 for the labels; the other metrics
            // show their raw sums.
            float diviseurMinute = 1f;
            if (choixStatAafficher == 1)
            {
                diviseurMinute = 60;
            }

            float testNb = tempFloat / diviseurMinute;
            string siTexte = testNb.ToString("F0");
            // Large values are shortened: 23400 gives 23.4, which F0 writes as "23", so the label
            // reads "23k".
            if (testNb >= 10000)
            {
                siTexte = (testNb / 1000f).ToString("F0") + "k";
            }

            tempGameObject.transform.Find("JaugeWE").Find("nbUtilisation").GetComponent<UnityEngine.UI.Text>().text = siTexte;

            float testNbWe = tempFloatWeekEnd / diviseurMinute;
            string siTexteWE = testNbWe.ToString("F0");
            if (testNbWe >= 10000)
            {
                siTexteWE = (testNbWe / 1000f).ToString("F0") + "k";
            }

            // The weekend label appears only when 258 times the weekend fill exceeds 16: a fill of
            // 0.05 gives 12.9 and hides it, while 0.1 gives 25.8 and shows it.
            if (258 * (tempFloatWeekEnd / localStatTotalAfficheMax) > 16f)
            {
                tempGameObject.transform.Find("JaugeWE").Find("nbUtilisationWE").GetComponent<UnityEngine.UI.Text>().text = siTexteWE;
            }
            else
            {
                tempGameObject.transform.Find("JaugeWE").Find("nbUtilisationWE").GetComponent<UnityEngine.UI.Text>().text = "";
            }

            listObjetAreset.Add(tempGameObject);
        }




        popupChargement.Open();
        yield return null;
        // stat des themes
        for (int i = 0; i < listTripleStatParTheme.Count; i++)
        {
            if (listTripleStatParTheme[i].auMoinsUnQuartHeure())
            {
                GameObject tempGameObject = Instantiate(afficheurTheme, supportStatParTheme.transform);
                tempGameObject.SetActive(true);

                string siNomTheme = "?";
                // Theme names come from FiltrerTheme.ListToutThemeBDD, and an unknown ID is shown
                // as "?"; the label adds the animation count in parentheses.
                ThemeEnLigne tempTheme = ThemeEnLigne.recupThemeAvecId(listIdThemesUtiliseesSurAnimation[i], FiltrerTheme.ListToutThemeBDD);
                if (tempTheme != null)
                {
                    siNomTheme = tempTheme.recupNomTheme();
                }
                tempGameObject.GetComponent<Mc_afficheurModuleRapport>().init(siNomTheme + " (" + listNbAnimationParTheme[i] + ")", listTripleStatParTheme[i], listNbAnimationParTheme[i], NoteCommentaire.recupNoteMoyenneTheme(listIdThemesUtiliseesSurAnimation[i], dateDebutStat, dateFinStat), true);

                listObjetAreset.Add(tempGameObject);
            }
        }

        tempFloat = 0;

        // Counts ticked toggles that can be changed; toggles of inactive modules are not
        // interactable, so they are never counted.
        for (int i = 0; i < listToggleModule.Count; i++)
        {
            if (listToggleModule[i].interactable && listToggleModule[i].isOn)
            {
                tempFloat += 1;
            }
        }

        GameObject gameObjetQuizzActu = null;
        int siNbTotallAnimationSortie = 0;
        // With more than one ticked toggle, one row per module is shown plus a total. Otherwise,
        // with culture G ticked, there is one row per culture G form; failing that, one row per
        // form.
        if (tempFloat > 1)// si plus d'un jeu ou gazette, sinon pas d'affichage car c'est deja affiché plus haut
        {
            // les jeux
            for (int i = 0; i < ModuleJeu.listPreCharge.Count; i++)
            {
                if (ModuleJeu.listPreCharge[i].actif && ModuleJeu.listPreCharge[i].isPublic && listTripleStatParModule[i].auMoinsUnQuartHeure())// on affiche pas stat si pas d'animation lance
                {

                    GameObject tempGameObject = Instantiate(afficheurModule, supportStatParModule.transform);
                    tempGameObject.SetActive(true);

                    // The created-animation count comes from recuperationDonneesRapport, so it
                    // follows the load-time dates; only modules that get a row add to the Total.
                    nbAnimationModule = tabNbAnimationSortieParModule[i];

                    tempGameObject.GetComponent<Mc_afficheurModuleRapport>().init(ModuleJeu.listPreCharge[i].nom, listTripleStatParModule[i], nbAnimationModule, NoteCommentaire.recupNoteMoyenneModule(ModuleJeu.listPreCharge[i].ID, dateDebutStat, dateFinStat), true);

                    siNbTotallAnimationSortie += nbAnimationModule;

                    listObjetAreset.Add(tempGameObject);
                }
            }

            // les quizz actu
            if (listTripleStatParModule[indexModuleQuizzActu].auMoinsUnQuartHeure())
            {
                // The extra module rows show 0 created animations, and the two gazette rows and
                // the remue méninge row also pass a rating of 0.
                gameObjetQuizzActu = Instantiate(afficheurModule, supportStatParModule.transform);
                gameObjetQuizzActu.SetActive(true);
                gameObjetQuizzActu.GetComponent<Mc_afficheurModuleRapport>().init("Quizz actu", listTripleStatParModule[indexModuleQuizzActu], 0, NoteCommentaire.recupNoteMoyenneFormulaire(FormulaireJeu.ID_FORMULAIRE_QUIZZ_ACTU, dateDebutStat, dateFinStat), true);

                listObjetAreset.Add(gameObjetQuizzActu);
            }

            if (listTripleStatParModule[indexModuleCultureG].auMoinsUnQuartHeure())
            {
                GameObject tempGameObject = Instantiate(afficheurModule, supportStatParModule.transform);
                tempGameObject.SetActive(true);
                tempGameObject.GetComponent<Mc_afficheurModuleRapport>().init("Culture G", listTripleStatParModule[indexModuleCultureG], 0, NoteCommentaire.recupNotationAnimationCultureG(dateDebutStat, dateFinStat), true);

                listObjetAreset.Add(tempGameObject);
            }


            // les gazettes
            if (listTripleStatParModule[indexModuleGazetteEditable].auMoinsUnQuartHeure())
            {
                GameObject tempGameObject = Instantiate(afficheurModule, supportStatParModule.transform);
                tempGameObject.SetActive(true);
                tempGameObject.GetComponent<Mc_afficheurModuleRapport>().init("Gazette éditable", listTripleStatParModule[indexModuleGazetteEditable], 0, 0f, true);

                listObjetAreset.Add(tempGameObject);
            }

            // les gazettes
            if (listTripleStatParModule[indexModuleGazetteNormal].auMoinsUnQuartHeure())
            {
                GameObject tempGameObject = Instantiate(afficheurModule, supportStatParModule.transform);
                tempGameObject.SetActive(true);
                tempGameObject.GetComponent<Mc_afficheurModuleRapport>().init("Gazette normal", listTripleStatParModule[indexModuleGazetteNormal], 0, 0f, true);

                listObjetAreset.Add(tempGameObject);
            }

            if (listTripleStatParModule[indexModuleJukebox].auMoinsUnQuartHeure())
            {
                GameObject tempGameObject = Instantiate(afficheurModule, supportStatParModule.transform);
                tempGameObject.SetActive(true);
                tempGameObject.GetComponent<Mc_afficheurModuleRapport>().init("JukeBox", listTripleStatParModule[indexModuleJukebox], 0, NoteCommentaire.recupNoteMoyenneFormulaire(FormulaireJeu.ID_FORMULAIRE_JUKEBOX, dateDebutStat, dateFinStat), true);

                listObjetAreset.Add(tempGameObject);
            }

            if (listTripleStatParModule[indexModuleRemueMeninge].auMoinsUnQuartHeure())
            {
                GameObject tempGameObject = Instantiate(afficheurModule, supportStatParModule.transform);
                tempGameObject.SetActive(true);
                tempGameObject.GetComponent<Mc_afficheurModuleRapport>().init("Remue méninge", listTripleStatParModule[indexModuleRemueMeninge], 0, 0f, true);

                listObjetAreset.Add(tempGameObject);
            }
            // totaux
            afficherStatModule("Total", tripleStatTotal, siNbTotallAnimationSortie, NoteCommentaire.recupNoteTotalMoyenne(dateDebutStat, dateFinStat));
        }
        else if (listToggleModule[ModuleJeu.listPreCharge.Count + MODULE_CULTURE_G].isOn)// si on ne veut que des activitées culture G
        {
            // Each culture G form row takes its rating from one fixed animation ID; the total row
            // averages the same six IDs.
            afficherStatModule("Quizz CG", listTripleStatParFormulaire[indexFormulaireCultureGquizz], 0, NoteCommentaire.recupNoteMoyenneAnimation(5584, dateDebutStat, dateFinStat));
            afficherStatModule("BAM CG", listTripleStatParFormulaire[indexFormulaireCultureGbam], 0, NoteCommentaire.recupNoteMoyenneAnimation(5691, dateDebutStat, dateFinStat));
            afficherStatModule("Mots croises CG", listTripleStatParFormulaire[indexFormulaireCultureGmotsCroises], 0, NoteCommentaire.recupNoteMoyenneAnimation(5693, dateDebutStat, dateFinStat));
            afficherStatModule("indice CG", listTripleStatParFormulaire[indexFormulaireCultureGindice], 0, NoteCommentaire.recupNoteMoyenneAnimation(5697, dateDebutStat, dateFinStat));
            afficherStatModule("Melomots CG", listTripleStatParFormulaire[indexFormulaireCultureGmelomots], 0, NoteCommentaire.recupNoteMoyenneAnimation(4460, dateDebutStat, dateFinStat));
            afficherStatModule("DLP CG", listTripleStatParFormulaire[indexFormulaireCultureGdlp], 0, NoteCommentaire.recupNoteMoyenneAnimation(7431, dateDebutStat, dateFinStat));

            List<int> tempList = new List<int>();
            tempList.Add(5584);
            tempList.Add(5691);
            tempList.Add(5693);
            tempList.Add(5697);
            tempList.Add(4460);
            tempList.Add(7431);

            afficherStatModule("Total", tripleStatTotal, 0, NoteCommentaire.recupNoteMoyenneListAnimation(tempList, dateDebutStat, dateFinStat));

        }
        else// sinon c'es tous les type de formulaire CDJ
        {

            // Every form goes through afficherStatModule, which skips forms below the threshold,
            // but the created counts of all forms go into the Total.
            for (int i = 0; i < FormulaireJeu.listPreCharge.Count; i++)
            {
                afficherStatModule(FormulaireJeu.listPreCharge[i].nomModule, listTripleStatParFormulaire[i], tabNbAnimationSortieParFormulaire[i], NoteCommentaire.recupNoteMoyenneFormulaire(FormulaireJeu.listPreCharge[i].ID, dateDebutStat, dateFinStat));
                siNbTotallAnimationSortie += tabNbAnimationSortieParFormulaire[i];
            }

            afficherStatModule("Total", tripleStatTotal, siNbTotallAnimationSortie, NoteCommentaire.recupNoteTotalMoyenne(dateDebutStat, dateFinStat));
        }


        // les etablissements
        FonctionDebug.Log("affichage de " + listIndexEtablissementAafficher.Count + " etablissement");
        // Panels start hidden here; only the buttons that open them are enabled or disabled.
        ensembleAffichageStatEtablissement.SetActive(false);
        // With several establishments shown, each row pairs
        // listEtablissementPourRapport[listIndexEtablissementAafficher[i]] with the usage totals
        // at position i.
        if (listIndexEtablissementAafficher.Count > 1)// si plus d'un etablissement affiche liste des etablissement et leurs tout infos
        {
            boutonAfficherStatEtablissement.SetActive(true);
            boutonAfficherHistoriqueUtilisation.SetActive(false);
            popupChargement.Open("affichage donnees etablissements");
            for (int i = 0; i < listIndexEtablissementAafficher.Count; i++)
            {
                GameObject tempGameObject = Instantiate(afficheurEtablissement, supportStatParEtablissement.transform);
                tempGameObject.SetActive(true);
                tempGameObject.GetComponent<Mc_afficheurEtablissementRapport>().init(listEtablissementPourRapport[listIndexEtablissementAafficher[i]], listAnimationEtablissement[listIndexEtablissementAafficher[i]].Count, listQuestionEtablissement[listIndexEtablissementAafficher[i]].Count, tripleStatParEtablissementWeekend[i], tripleStatParEtablissementTotal[i]);

                listObjetAreset.Add(tempGameObject);
            }
        }
        else
        {
            boutonAfficherStatEtablissement.SetActive(false);
            boutonAfficherHistoriqueUtilisation.SetActive(true);

            // The history comes from the establishment that passed the filters, if any.
            List<UtilisationAnimation> tempListUtiAni = listIndexEtablissementAafficher.Count == 0 ? null : LectureToutesUtilisations.recupToutesDerniereUtilisation(listEtablissementPourRapport[listIndexEtablissementAafficher[0]].ID);
            popupChargement.Open("affichage donnees etablissements");
            // The history panel stays empty when no establishment is shown or when no usage
            // history is returned.
            if (tempListUtiAni != null)
            {
                for (int i = 0; i < tempListUtiAni.Count; i++)
                {
                    GameObject tempGameObject = Instantiate(afficheurUtilisationHistorique, supportUilisationHistorique.transform);
                    tempGameObject.SetActive(true);
                    tempGameObject.GetComponent<Mc_afficheurUtilisationHistorique>().affichageUtilisationComplete(tempListUtiAni[i]);

                    listObjetAreset.Add(tempGameObject);

                }
            }
        }

        ensembleAffichageStatSecteur.SetActive(false);
        // Sector rows are rebuilt and kept in listAfficheurSecteur for the sector CSV. A sector
        // whose establishments are all filtered out is still listed, with zero totals.
        if (listSecteurDansRapport.Count > 0)
        {
            boutonAfficherStatSecteur.SetActive(true);

            popupChargement.Open("affichage donnees secteur ");

            listAfficheurSecteur.Clear();
            for (int i=0; i< listSecteurDansRapport.Count; i++)
            {
                GameObject tempGameObject = Instantiate(afficheurSecteur, supportStatParSecteur.transform);
                tempGameObject.SetActive(true);
                tempGameObject.GetComponent<Mc_afficheurSecteurRapport>().init(listSecteurDansRapport[i], tripleStatParSecteurTotal[i], tripleStatParSecteurWE[i]);

                listAfficheurSecteur.Add(tempGameObject.GetComponent<Mc_afficheurSecteurRapport>());
                listObjetAreset.Add(tempGameObject);
            }
        }
        else
        {
            boutonAfficherStatSecteur.SetActive(false);
        }

        popupChargement.ClosePanel();

        // Uses the group of the first establishment in the list, not of the first shown one. The
        // image is fetched after the popup has closed, from the server address followed by the
        // group image path.
        groupementPrincipal = Groupement.recupGroupementPrecharge(listEtablissementPourRapport[0].idGroupementJuridique);
        if (groupementPrincipal != null && groupementPrincipal.lienImage != "")
        {
            ChargementImage chargeImage = gameObject.AddComponent<ChargementImage>();
            yield return null;
            FonctionDebug.Log("Chargement image groupe : " + InfoGeneral.adresseServer+"upload/Image/Groupement/"+ groupementPrincipal.lienImage);
            yield return StartCoroutine(chargeImage.chargementImageFlexibleUrl(InfoGeneral.adresseServer + "upload/Image/Groupement/" + groupementPrincipal.lienImage));
            // The loaded sprite goes into a static field; it is null when the group is not found
            // or has no image path.
            imageGroupement = chargeImage.spriteRecuperee;
        }
        else
        {
            imageGroupement = null;
        }

        yield return 0;
    }

    /// <summary>
    /// Adds a module, form or total row only when auMoinsUnQuartHeure is true for its stats, and
    /// registers the row for destruction on the next run.
    /// </summary>
    private void afficherStatModule(string inNomModule, TripleStatRapport inTripleStat, int inNbAnimationSortie, float inNoteMoyenne)
    {
        if (inTripleStat.auMoinsUnQuartHeure())
        {
            GameObject tempGameObject = Instantiate(afficheurModule, supportStatParModule.transform);
            tempGameObject.SetActive(true);
            tempGameObject.GetComponent<Mc_afficheurModuleRapport>().init(inNomModule, inTripleStat, inNbAnimationSortie, inNoteMoyenne, true);

            listObjetAreset.Add(tempGameObject);
        }
    }

    /// <summary>
    /// Group and image are set at the end of each display run; being public and static, they stay
    /// readable without this instance.
    /// </summary>
    static public Groupement groupementPrincipal;
    static public Sprite imageGroupement;
}
