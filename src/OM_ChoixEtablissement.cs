/*
 * Lets the user filter a preloaded list of establishments and then act on the result: show it,
 * sort it, send it to a report or an edit scene, or export it as CSV. Start runs the init
 * coroutine. In moderation mode, init loads establishments, groupings, users and tickets into
 * static preload lists when those lists are empty. It then puts the saved filter choices back into
 * the inputs, and either redisplays the last shown list or runs a search. A search saves the
 * inputs to static fields and tests each preloaded establishment against every filter. It then
 * rebuilds one row object per result under the container that fits the mode. Static fields carry
 * the filters and the displayed list across scene loads, and initTermine blocks searches until
 * init has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Text;
using SimpleFileBrowser;

/// <summary>
/// Driven by Unity callbacks (Awake, Start, Update) and by the public clic methods, which scene
/// buttons call.
/// </summary>
public class OM_ChoixEtablissement : MonoBehaviour
{
    /// <summary>
    /// Template row, hidden in Awake and cloned once for each establishment shown; each clone
    /// carries an OM_AfficheurEtablissement.
    /// </summary>
    public GameObject afficheurEtablissement;

    /// <summary>
    /// Parents for the cloned rows. supportEtablissement is used outside grouping moderation. In
    /// grouping moderation, supportEtablissementGroupement receives establishments already in the
    /// grouping and supportEtablissementRecherche receives the others.
    /// </summary>
    public GameObject supportEtablissement;
    public GameObject supportEtablissementRecherche;
    public GameObject supportEtablissementGroupement;

    /// <summary>
    /// Switched on and off by the two display methods so that only the scroll views for the current
    /// mode are visible.
    /// </summary>
    public GameObject scrollViewEtablissement;
    public GameObject scrollViewEtablissementRecherche;
    public GameObject scrollViewEtablissementGroupement;

    /// <summary>
    /// Shows the number of establishments in the current result. init sets it to "0" first.
    /// </summary>
    public Text afficheNbretablissementFiltre;

    /// <summary>
    /// One of the four filter panels. resetFiltre hides all of them, and the matching clic method
    /// shows one again.
    /// </summary>
    public GameObject ensembleFiltreGeographique;
    public InputField entreeCodeDepartement;
    public InputField entreeCodePostal;
    public InputField entreeVille;
    public InputField entreeRegion;
    public InputField entreeSecteur;
    public Toggle choixEtablissementAttentePaiment;

    public GameObject ensembleFiltreEtablissement;
    public InputField entreeNomEtablissement;
    public InputField entreeNbLitsMinimum;
    public InputField entreeNbLitsMaximum;
    List<Toggle> choixTypeStructure;
    public InputField entreeIdEtablissementBDD;
    public InputField entreeSiretBDD;
    public InputField entreeNomGroupement;

    public GameObject ensembleFiltreCommercial;
    /// <summary>
    /// Its value is compared with the ABONNEMENT_NIVEAU_* constants, and choixTypeAbonnement's
    /// value with the ABONNEMENT_TYPE_* constants.
    /// </summary>
    public Dropdown choixNiveauUtilisateur;
    public Dropdown choixTypeAbonnement;
    public Toggle filtreEhpad;
    public Toggle filtreResidenceService;
    public Toggle filtreClientIndependant;
    public Toggle filtreClientGroupe;
    public InputField entreeDateInscriptionMin;
    public InputField entreeDateInscriptionMax;
    public InputField entreeDateEngagementMin;
    public InputField entreeDateEngagementMax;
    public InputField entreeDateFinEngagementMin;
    public InputField entreeDateFinEngagementMax;

    public GameObject ensembleFiltreProspe;
    /// <summary>
    /// Options are rebuilt in initFiltre: index 0 is "Tous", and each index after it is one
    /// referent.
    /// </summary>
    public Dropdown filtreReferentPelradex;
    public InputField filtreSujetTicket;
    /// <summary>
    /// Exchanges dates through DateFiltre: init receives the saved value, and recupDate returns the
    /// current choice.
    /// </summary>
    public ChoixDate filtreDateMinTicket;
    public ChoixDate filtreDateMaxTicket;

    /// <summary>
    /// Shown instead of the report button only while a challenge or a communication element is
    /// being edited (see Start).
    /// </summary>
    public GameObject boutonAjouterListeAeditionEnCours;
    public GameObject boutonRapportActivite;

    public OM_StatNouveauClient statNouveauClient;
    public DialogueModaleLauncher dialog;

    /// <summary>
    /// Result of the last calculEtablissementFiltre. The report and the add-to-edit buttons read
    /// it. Being an instance field, it starts empty on each scene load until init or a search fills
    /// it.
    /// </summary>
    List<Etablissement> listEtablissementFiltre = new List<Etablissement>();
    /// <summary>
    /// Row components currently on screen. supprimerAfficheursEtablissement destroys and clears
    /// them before each redisplay. The CSV export reads its data from these rows.
    /// </summary>
    List<OM_AfficheurEtablissement> listAfficheurEtablissement = new List<OM_AfficheurEtablissement>();
    /// <summary>
    /// Static, so it survives leaving and reopening the scene. init redisplays it in moderation
    /// mode, and sorting replaces it. It is a copy of the filter result, so clearing
    /// listEtablissementFiltre later does not empty it.
    /// </summary>
    static List<Etablissement> listEtablissementActuellementAffiche = new List<Etablissement>();

    /// <summary>
    /// Saved filter choices. enregistreFiltre writes them from the inputs and initFiltre writes
    /// them back, so reopening the scene shows the previous search criteria.
    /// </summary>
    static string choixCodeDepartement = "";
    static string choixCodePostal = "";
    static string choixVille = "";
    static string choixRegion = "";
    static string choixSecteur = "";
    static bool enAttentePaiment = false;
    static string choixNomEtablissement = "";
    static string choixNbLitsMinimum = "";
    static string choixNbLitsMaximum = "";
    static string choixIdEtablissementBDD = "";
    static string choixSiret = "";
    static string choixNomGroupement = "";
    /// <summary>
    /// IDs of the groupings whose name contains the typed grouping text. If nothing is typed, or no
    /// grouping matches, the list stays empty and the grouping condition is not applied at all.
    /// </summary>
    static List<int> listIdGroupementPossible = new List<int>();
    /// <summary>
    /// 0 means no restriction. Public, so other classes can read or preset it before this scene
    /// opens.
    /// </summary>
    public static int choixEtablissementNiveauUtilisateur = 0;
    public static int choixEtablissementTypeAbonnement = 0;
    /// <summary>
    /// true means establishments of that category stay in the result; these mirror the four
    /// category toggles.
    /// </summary>
    public static bool choixFiltreEhpad = true;
    public static bool choixFiltreResidenceService = true;
    public static bool choixFiltreClientIndependant = true;
    public static bool choixFiltreClientGroupe = true;
    static string choixDateInscriptionMin = "";
    static string choixDateInscriptionMax = "";
    static string choixDateEngagementMin = "";
    static string choixDateEngagementMax = "";
    static string choixDateFinEngagementMin = "";
    static string choixDateFinEngagementMax = "";
    /// <summary>
    /// Referent dropdown index. 0 ("Tous") applies no referent filter.
    /// </summary>
    public static int choixReferentPelradex = 0;
    public static string choixSujetTicket = "";
    /// <summary>
    /// Ticket date bounds. The date check only takes effect when DateFiltre.verifDateChoisi reports
    /// one of them as chosen.
    /// </summary>
    public static DateFiltre choixDateMinTicket = new DateFiltre();
    public static DateFiltre choixDateMaxTicket = new DateFiltre();

    /// <summary>
    /// Reader components, added to this GameObject only when their table has to be loaded.
    /// </summary>
    private LectureBDD lectureEtablissement;
    private LectureBDD lectureGroupement;

    /// <summary>
    /// Referents listed in the dropdown, filled in initFiltre. Entry n - 1 matches dropdown index
    /// n.
    /// </summary>
    List<Utilisateur> listModerateurPelradex;

    private const int minLettreDeclanchementRecherche = 3;

    /// <summary>
    /// The template must be inactive before any clone is made. Each clone is switched on explicitly
    /// in afficheEtablissement.
    /// </summary>
    private void Awake()
    {
        afficheurEtablissement.SetActive(false);

    }

    void Start()
    {
        // These static flags are set by the editing scenes. When either is on, the user came here
        // to pick establishments for that edit.
        if (DW_EditionDefi.enCoursDeditionDeDefi || Co_EditionElementCommunication.enCoursDedition)
        {
            boutonAjouterListeAeditionEnCours.SetActive(true);
            boutonRapportActivite.SetActive(false);
        } else
        {
            boutonAjouterListeAeditionEnCours.SetActive(false);
            boutonRapportActivite.SetActive(true);
        }

        // Keeps clicSurRechercherEtablissement and calculEtablissementFiltre inert until init has
        // reached its search or redisplay step.
        initTermine = false;
        StartCoroutine(init());
    }

    bool initTermine=false;
    /// <summary>
    /// Opens the loading popup, loads the data, restores the filters, then either redisplays the
    /// saved list or runs a new search. The order matters: the referent dropdown and the filters
    /// need the loaded lists, and the search methods do nothing until initTermine is true.
    /// </summary>
    IEnumerator init()
    {
        popupChargement.Open();
        // Waiting one frame lets the popup render before the loading work starts.
        yield return null;

        afficheNbretablissementFiltre.text = "0";
        
        // Leaves only the geographic panel visible. In moderation mode, initFiltre later turns the
        // other panels back on.
        clicGeographie();

        // Waits until every load has finished before the filters are built from the loaded data.
        yield return StartCoroutine(lancerToutLesChargementBDD());

        popupChargement.Open("Initialisation filtre...");
        yield return null;
        initFiltre();
        yield return null;

        if (InfoGeneral.enModeration)
        {
            FonctionDebug.Log("en moderation ! ");
            // Coming back in moderation mode redisplays the previous result as it was, without
            // applying the filters again.
            if (listEtablissementActuellementAffiche.Count > 0)
            {
                // The rows shown again are the list that the report and the add-to-edit buttons use.
                listEtablissementFiltre = new List<Etablissement>(listEtablissementActuellementAffiche);
                afficheNbretablissementFiltre.text = listEtablissementFiltre.Count.ToString();
                // Must be set before the display, because the grouping display method returns
                // without doing anything while initTermine is false.
                initTermine = true;
                yield return StartCoroutine(afficherEtablissementFiltre());
            }else
            {
                // With nothing saved, no search runs; the popup is closed and the list stays empty
                // until the user searches.
                popupChargement.ClosePanel();
            }
        }
        else
        {
            // Set first, because clicSurRechercherEtablissement ignores the click while
            // initTermine is false.
            initTermine = true;
            // Outside moderation mode, lancerToutLesChargementBDD loads nothing, so this search
            // filters whatever Etablissement.listPreCharge already holds.
            clicSurRechercherEtablissement();
        }

        // Closes the dialog that the establishment or grouping loader may have opened.
        dialog.ClosePanel();

        initTermine = true;
    }

    /// <summary>
    /// Loads only in moderation mode, and only the tables whose static preload list is empty. A
    /// list filled on an earlier visit is reused as it is. Each load adds a new LectureBDD
    /// component and waits for its read to finish before parsing the JSON array into the static
    /// list.
    /// </summary>
    IEnumerator lancerToutLesChargementBDD()
    {
        
        if (InfoGeneral.enModeration )
        {
            if ( Etablissement.listPreCharge.Count == 0)
            {
                popupChargement.Open("Chargement établissements...");
                yield return null;
                lectureEtablissement = gameObject.AddComponent<LectureBDD>();
                yield return StartCoroutine(obtenirToutLesEtablissements());
            }

            if ( Groupement.listPreCharge.Count == 0)
            {
                popupChargement.Open("Chargement groupements...");
                yield return null;
                lectureGroupement = gameObject.AddComponent<LectureBDD>();
                yield return StartCoroutine(obtenirToutLesGroupements());
            }

            // Users (e-mail export, referent list) and tickets (ticket filter) are read here too.
            if (Utilisateur.listPreCharge.Count == 0)
            {
                LectureBDD lectureUtilisateur = gameObject.AddComponent<LectureBDD>();
                yield return StartCoroutine(lectureUtilisateur.lancerLecture("utilisateur", true));
                // Replaces the whole static list with the parsed rows. The e-mail export looks
                // users up in this list.
                Utilisateur.listPreCharge = FonctionGeneral.recupListObjetApartirJson<Utilisateur>(lectureUtilisateur.recupTableauJson());
            }
            if (Ticket.listPreCharge.Count == 0)
            {
                LectureBDD lectureTicket = gameObject.AddComponent<LectureBDD>();
                yield return StartCoroutine(lectureTicket.lancerLecture(InfoOM.nomTableTicket, true));
                Ticket.listPreCharge = FonctionGeneral.recupListObjetApartirJson<Ticket>(lectureTicket.recupTableauJson());
            }
        }
    }

    /// <summary>
    /// Needs lectureEtablissement to have been added first, as lancerToutLesChargementBDD does just
    /// before calling it.
    /// </summary>
    IEnumerator obtenirToutLesEtablissements()
    {

        dialog.Open("Chargement des etablissements en cours...");
        yield return null;

        yield return StartCoroutine(lectureEtablissement.lancerLecture("etablissement",true));

        // Replaces the preload list that calculEtablissementFiltre iterates over.
        Etablissement.listPreCharge = FonctionGeneral.recupListObjetApartirJson<Etablissement>(lectureEtablissement.recupTableauJson());
    }

    /// <summary>
    /// Needs lectureGroupement to have been added first. Unlike the other reads, lancerLecture is
    /// called here with the table name only.
    /// </summary>
    IEnumerator obtenirToutLesGroupements()
    {

        dialog.Open("Chargement des groupement en cours...");
        yield return null;

        yield return StartCoroutine(lectureGroupement.lancerLecture("groupement"));

        Groupement.listPreCharge = FonctionGeneral.recupListObjetApartirJson<Groupement>(lectureGroupement.recupTableauJson());
    }

    /// <summary>
    /// In moderation mode, offers a choice between the activity report and the new-client
    /// statistics, with a cancel option. Otherwise it goes straight to the report.
    /// </summary>
    public void clicSurRapportActivite()
    {
        if (InfoGeneral.enModeration)
        {
            dialog.Open("Que voulez-vous faire ?", lancerRapportDactivite, "Rapport d'activité", voirStatNouveauClient, "Nouveau client", () => { }, "Annuler", false);
        } else
        {
            lancerRapportDactivite();
        }
    }

    void voirStatNouveauClient()
    {
        statNouveauClient.clicVoirLesStats();
    }

    /// <summary>
    /// Copies the current filter result into the report scene's static list and loads that scene.
    /// With an empty result, only a message is shown.
    /// </summary>
    void lancerRapportDactivite()
    {
        if (listEtablissementFiltre.Count > 0)
        {
            // Cleared first so that establishments from an earlier report are not kept alongside
            // the new ones.
            Mc_GenererRapportDactivite.listEtablissementPourRapport.Clear();
            for (int i = 0; i < listEtablissementFiltre.Count; i++)
                Mc_GenererRapportDactivite.listEtablissementPourRapport.Add(listEtablissementFiltre[i]);
            SceneControllerLauncher.loadByName("Mc_GenererRapportDactivite");
        } else
        {
            dialog.Open("Aucun établissement affiché",() => { });
        }
    }

    /// <summary>
    /// Recalculates the result, copies it into the static displayed list, and starts the display
    /// without waiting for it. The count is updated right away, before the rows finish appearing.
    /// </summary>
    public void clicSurRechercherEtablissement()
    {
        if (initTermine)
        {
            calculEtablissementFiltre();

            listEtablissementActuellementAffiche.Clear();
            for (int i = 0; i < listEtablissementFiltre.Count; i++)
                listEtablissementActuellementAffiche.Add(listEtablissementFiltre[i]);

            StartCoroutine(afficherEtablissementFiltre());

            afficheNbretablissementFiltre.text = listEtablissementActuellementAffiche.Count.ToString();
        }
    }

    /// <summary>
    /// Picks where to go back to, in this order of priority: challenge editing, then grouping
    /// definition (whose flag is reset so it applies only once), then grouping moderation, then the
    /// admin home page for the current mode.
    /// </summary>
    public void clicRetour()
    {
        if (DW_EditionDefi.enCoursDeditionDeDefi)
        {
            SceneControllerLauncher.loadByName("DW_EditionDefi");
        } else if (OM_ModerationGroupement.definitionModGroupe)
        {
            OM_ModerationGroupement.definitionModGroupe = false;
            SceneControllerLauncher.loadByName("OM_ModerationGroupement");
        } else if (InfoOM.moderationGroupement)
        {
            SceneControllerLauncher.loadByName("OM_ModerationGroupement");
        } else
        {
            if (InfoGeneral.enModeration)
            {
                SceneControllerLauncher.loadByName("AccueilAdmin");
            } else
            {
                SceneControllerLauncher.loadByName("AG_AccueilAdminGroupement");
            }
        }
    }

    /// <summary>
    /// Opens the establishment moderation scene with a new, empty establishment. For a grouping
    /// admin, it is pre-linked to the current grouping: the grouping's ID is set and the grouping's
    /// name is used as its sector.
    /// </summary>
    public void clicCreer()
    {
        InfoOM.etablissementEnModeration = new Etablissement();
        if (AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            InfoOM.etablissementEnModeration.idGroupementJuridique = Groupement.groupementActuel.ID;
            InfoOM.etablissementEnModeration.secteur = Groupement.groupementActuel.nom;
        }
        SceneControllerLauncher.loadByName("OM_ModerationEtablissment");
    }

    /// <summary>
    /// The four tab methods only switch which panel is visible. Inputs in hidden panels keep their
    /// text and still filter, because etablissementCorrespondAuFiltre reads the input fields
    /// directly.
    /// </summary>
    public void clicGeographie()
    {
        resetFiltre();
        ensembleFiltreGeographique.SetActive(true);
    }
    public void clicEtablissement()
    {
        resetFiltre();
        ensembleFiltreEtablissement.SetActive(true);
    }
    public void clicCommercial()
    {
        resetFiltre();
        ensembleFiltreCommercial.SetActive(true);
    }

    public void clicProspe()
    {
        resetFiltre();
        ensembleFiltreProspe.SetActive(true);
    }

    /// <summary>
    /// Appends the IDs from the filter result to the editing scene's static list, then returns to
    /// that scene. If neither editing flag is set, nothing happens.
    /// </summary>
    public void clicAjouterListeAlEditionEnCours()
    {
        if (DW_EditionDefi.enCoursDeditionDeDefi)
        {
            for (int i = 0; i < listEtablissementFiltre.Count; i++)
                DW_EditionDefi.listEtablissementAajouter.Add(listEtablissementFiltre[i].ID);
            SceneControllerLauncher.loadByName("DW_EditionDefi");
        } else if (Co_EditionElementCommunication.enCoursDedition)
        {
            for (int i = 0; i < listEtablissementFiltre.Count; i++)
                Co_EditionElementCommunication.listEtablissementAajouter.Add(listEtablissementFiltre[i].ID);
            SceneControllerLauncher.loadByName("Co_EditionElementCommunication");
        }
    }

    /// <summary>
    /// Reorders only the displayed list and redraws it. listEtablissementFiltre keeps its order, so
    /// the report and the add-to-edit buttons still use the unsorted order.
    /// </summary>
    public void clicMettreEtablissementDansLordre(int inFiltreSelectionne)
    {
        listEtablissementActuellementAffiche = OM_ClassementEtabOrdreImportance.trierListEtablissementEnfonctionFiltre(inFiltreSelectionne, listEtablissementActuellementAffiche);
        StartCoroutine(afficherEtablissementFiltre());
    }

    private void resetFiltre()
    {
        ensembleFiltreCommercial.SetActive(false);
        ensembleFiltreGeographique.SetActive(false);
        ensembleFiltreEtablissement.SetActive(false);
        ensembleFiltreProspe.SetActive(false);
    }
    /// <summary>
    /// Restores every input from the saved statics and rebuilds the referent dropdown. The
    /// geographic panel is always shown, and the other three only in moderation mode.
    /// </summary>
    private void initFiltre()
    {
        ensembleFiltreGeographique.SetActive(true);

        entreeCodeDepartement.text = choixCodeDepartement;
        entreeCodePostal.text = choixCodePostal;
        entreeVille.text = choixVille;
        entreeRegion.text = choixRegion;
        entreeSecteur.text = choixSecteur;
        choixEtablissementAttentePaiment.isOn = enAttentePaiment;

        entreeNomEtablissement.text = choixNomEtablissement;
        entreeNbLitsMinimum.text = choixNbLitsMinimum;
        entreeNbLitsMaximum.text = choixNbLitsMaximum;
        entreeIdEtablissementBDD.text = choixIdEtablissementBDD;
        entreeSiretBDD.text = choixSiret;
        entreeNomGroupement.text = choixNomGroupement;

        choixNiveauUtilisateur.value = choixEtablissementNiveauUtilisateur;
        choixTypeAbonnement.value = choixEtablissementTypeAbonnement;
        filtreEhpad.isOn = choixFiltreEhpad;
        filtreResidenceService.isOn = choixFiltreResidenceService;
        filtreClientGroupe.isOn = choixFiltreClientGroupe;
        filtreClientIndependant.isOn = choixFiltreClientIndependant;
        entreeDateInscriptionMin.text = choixDateInscriptionMin;
        entreeDateInscriptionMax.text = choixDateInscriptionMax;
        entreeDateEngagementMin.text = choixDateEngagementMin;
        entreeDateEngagementMax.text = choixDateEngagementMax;
        entreeDateFinEngagementMin.text = choixDateFinEngagementMin;
        entreeDateFinEngagementMax.text = choixDateFinEngagementMax;

        listModerateurPelradex = Utilisateur.recupModerateurPelradex();
        FonctionDebug.Log(listModerateurPelradex.Count + " moderateur pelradex trouve");
        // Cleared before rebuilding so that the options from the scene and from earlier calls do
        // not pile up.
        filtreReferentPelradex.ClearOptions();
        // Index 0 is "Tous", so dropdown index n matches listModerateurPelradex[n - 1]. The filter
        // code depends on this offset.
        Dropdown.OptionData nouveauChoix = new Dropdown.OptionData();
        nouveauChoix.text = "Tous";
        filtreReferentPelradex.options.Add(nouveauChoix);
        for (int i = 0; i < listModerateurPelradex.Count; i++)
        {
            nouveauChoix = new Dropdown.OptionData();
            // Each label is the first character of the first name, a period, a space, then the
            // last name.
            nouveauChoix.text = listModerateurPelradex[i].contact.prenom[0] + ". " + listModerateurPelradex[i].contact.nom;
            filtreReferentPelradex.options.Add(nouveauChoix);
        }

        // Set after the options are added, so the saved index points at an option that exists.
        filtreReferentPelradex.value = choixReferentPelradex;
        filtreSujetTicket.text = choixSujetTicket;
        filtreDateMinTicket.init(choixDateMinTicket);
        filtreDateMaxTicket.init(choixDateMaxTicket);

        // Outside moderation mode these panels end up hidden, which limits that user to the
        // geographic filters.
        ensembleFiltreEtablissement.SetActive(InfoGeneral.enModeration);
        ensembleFiltreCommercial.SetActive(InfoGeneral.enModeration);
        ensembleFiltreProspe.SetActive(InfoGeneral.enModeration);
    }

    /// <summary>
    /// Copies every input back into its static field, the reverse of initFiltre. Called at the
    /// start of each calculation, so the saved state always matches the last search.
    /// </summary>
    private void enregistreFiltre()
    {
        choixCodeDepartement = entreeCodeDepartement.text;
        choixCodePostal = entreeCodePostal.text;
        choixVille = entreeVille.text;
        choixRegion = entreeRegion.text;
        choixSecteur = entreeSecteur.text;
        enAttentePaiment = choixEtablissementAttentePaiment.isOn;

        choixNomEtablissement = entreeNomEtablissement.text;
        choixNbLitsMinimum = entreeNbLitsMinimum.text;
        choixNbLitsMaximum = entreeNbLitsMaximum.text;
        choixIdEtablissementBDD = entreeIdEtablissementBDD.text;
        choixSiret = entreeSiretBDD.text;
        // Saved already normalized by majusculeSansAccents. When restored, the field therefore
        // shows this normalized text rather than what was typed.
        choixNomGroupement = FonctionGeneral.majusculeSansAccents(entreeNomGroupement.text);

        choixEtablissementNiveauUtilisateur = choixNiveauUtilisateur.value;
        choixEtablissementTypeAbonnement = choixTypeAbonnement.value;
        choixFiltreEhpad = filtreEhpad.isOn;
        choixFiltreResidenceService = filtreResidenceService.isOn;
        choixFiltreClientGroupe = filtreClientGroupe.isOn;
        choixFiltreClientIndependant = filtreClientIndependant.isOn;
        choixDateInscriptionMin = entreeDateInscriptionMin.text;
        choixDateInscriptionMax = entreeDateInscriptionMax.text;
        choixDateEngagementMin = entreeDateEngagementMin.text;
        choixDateEngagementMax = entreeDateEngagementMax.text;
        choixDateFinEngagementMin = entreeDateFinEngagementMin.text;
        choixDateFinEngagementMax = entreeDateFinEngagementMax.text;
        choixReferentPelradex = filtreReferentPelradex.value;
        choixSujetTicket = filtreSujetTicket.text;
        // Read back by the ticket date check in etablissementCorrespondAuFiltre through these
        // statics, not through the pickers.
        choixDateMinTicket = filtreDateMinTicket.recupDate();
        choixDateMaxTicket = filtreDateMaxTicket.recupDate();

    }

    /// <summary>
    /// Indices of choixTypeAbonnement's options. 0 applies no subscription filter, and each other
    /// value selects one test on the establishment.
    /// </summary>
    private const int ABONNEMENT_TYPE_INDIFFERENT = 0;
    private const int ABONNEMENT_TYPE_ANIMATION_REMUE_MENINGE = 1;
    private const int ABONNEMENT_TYPE_JUKEBOX = 2;
    private const int ABONNEMENT_TYPE_GAZETTE = 3;
    private const int ABONNEMENT_TYPE_COMPLET = 4;
    private const int ABONNEMENT_TYPE_ANORMAL = 5;
    private const int ABONNEMENT_FORFAIT_HEURE = 6;

    /// <summary>
    /// Indices of choixNiveauUtilisateur's options. 0 applies no level filter.
    /// </summary>
    private const int ABONNEMENT_NIVEAU_UTILISATEUR_INDIFFERENT = 0;
    private const int ABONNEMENT_NIVEAU_NON_CLIENT = 1;
    private const int ABONNEMENT_NIVEAU_CLIENT = 2;
    private const int ABONNEMENT_NIVEAU_PARTENAIRE = 3;
    private const int ABONNEMENT_NIVEAU_MODERATEUR = 4;
    private const int ABONNEMENT_NIVEAU_ANCIEN_CLIENT = 5;


    /// <summary>
    /// Saves the inputs, builds the list of matching grouping IDs from the grouping name text, then
    /// keeps every preloaded establishment that passes etablissementCorrespondAuFiltre, in preload
    /// order.
    /// </summary>
    private void calculEtablissementFiltre()
    {
        if (initTermine)
        {
            enregistreFiltre();
            listEtablissementFiltre.Clear();
            listIdGroupementPossible.Clear();
            // Grouping names are matched by substring after both sides go through
            // FonctionGeneral.majusculeSansAccents. Several groupings can match.
            if (choixNomGroupement != "")
            {
                string nomGroupementMaj = FonctionGeneral.majusculeSansAccents(choixNomGroupement);
                for (int i = 0; i < Groupement.listPreCharge.Count; i++)
                {
                    // Null entries in the preload list are skipped instead of being dereferenced.
                    if (Groupement.listPreCharge[i] != null && FonctionGeneral.majusculeSansAccents(Groupement.listPreCharge[i].nom).Contains(nomGroupementMaj))
                    {
                        listIdGroupementPossible.Add(Groupement.listPreCharge[i].ID);
                    }
                }
            }
            for (int i = 0; i < Etablissement.listPreCharge.Count; i++)
            {
                if (etablissementCorrespondAuFiltre(Etablissement.listPreCharge[i])) listEtablissementFiltre.Add(Etablissement.listPreCharge[i]);
            }
        }
    }

    /// <summary>
    /// Runs the checks in sequence and returns false at the first one that fails, so true means
    /// every active filter passed. Category, text, number and date checks read the UI controls
    /// directly, while the level, subscription and ticket date checks use the saved statics.
    /// </summary>
    private bool etablissementCorrespondAuFiltre(Etablissement inEtablissement)
    {
        // Only typeEtablissement 0 and 1 are tied to these two toggles, so establishments with any
        // other type are not affected by them.
        if (!filtreEhpad.isOn && inEtablissement.typeEtablissement == 0) return false;
        if (!filtreResidenceService.isOn && inEtablissement.typeEtablissement == 1) return false;
        // If both client toggles are off, every establishment is rejected. One with a client
        // grouping fails the first check, and one with no grouping or a non-client grouping fails
        // the second.
        if (!filtreClientGroupe.isOn)
        {
            Groupement grpEtablissemen = Groupement.recupGroupementPrecharge(inEtablissement.idGroupementJuridique);
            if (grpEtablissemen != null && grpEtablissemen.facturation.estClient()) return false;
        }
        if (!filtreClientIndependant.isOn)
        {
            Groupement grpEtablissemen = Groupement.recupGroupementPrecharge(inEtablissement.idGroupementJuridique);
            if (grpEtablissemen == null || !grpEtablissemen.facturation.estClient()) return false;
        }

        // Level choices compare niveauUtilisateur(). Non-client keeps values of 0 or less, client
        // keeps exactly 1000, partner keeps exactly 1500, and moderator keeps values of at least
        // AccesAppli.NIVEAU_EQUIPE_PELRADEX.
        if (choixEtablissementNiveauUtilisateur == ABONNEMENT_NIVEAU_NON_CLIENT)
        {
            if (inEtablissement.niveauUtilisateur() > 0) return false;
        }
        if (choixEtablissementNiveauUtilisateur == ABONNEMENT_NIVEAU_CLIENT)
        {
            if (inEtablissement.niveauUtilisateur() != 1000) return false;
        }
        if (choixEtablissementNiveauUtilisateur == ABONNEMENT_NIVEAU_PARTENAIRE)
        {
            if (inEtablissement.niveauUtilisateur() != 1500) return false;
        }
        if (choixEtablissementNiveauUtilisateur == ABONNEMENT_NIVEAU_MODERATEUR)
        {
            if (inEtablissement.niveauUtilisateur() < AccesAppli.NIVEAU_EQUIPE_PELRADEX) return false;
        }
        if (choixEtablissementNiveauUtilisateur == ABONNEMENT_NIVEAU_ANCIEN_CLIENT)
        {
            // Former client is kept only when it is not a client now and has an end-of-engagement
            // date that DateFiltre.verifDateChoisi reports as set. The empty branch is the keep
            // case.
            if (!inEtablissement.estClient() && inEtablissement.facturation.dateFinEngagementPrecis != null && DateFiltre.verifDateChoisi(inEtablissement.facturation.dateFinEngagementPrecis)) { }
            else { return false; }
        }

        // Each subscription choice keeps only establishments for which the matching predicate
        // returns true. Indifferent (0) calls none of them.
        if (choixEtablissementTypeAbonnement == ABONNEMENT_FORFAIT_HEURE)
        {
            if (!inEtablissement.estClientForfaitHeure()) return false;
        }
        if (choixEtablissementTypeAbonnement == ABONNEMENT_TYPE_ANIMATION_REMUE_MENINGE)
        {
            if (!inEtablissement.estClientSeulementAnimationRemueMeninge()) return false;
        }
        if (choixEtablissementTypeAbonnement == ABONNEMENT_TYPE_JUKEBOX)
        {
            if (!inEtablissement.estClientSeulementJukebox()) return false;
        }
        if (choixEtablissementTypeAbonnement == ABONNEMENT_TYPE_GAZETTE)
        {
            if (!inEtablissement.estClientSeulementGazette()) return false;
        }
        if (choixEtablissementTypeAbonnement == ABONNEMENT_TYPE_COMPLET)
        {
            if (!inEtablissement.estClientPackageComplet()) return false;
        }
        if (choixEtablissementTypeAbonnement == ABONNEMENT_TYPE_ANORMAL)
        {
            if (!inEtablissement.estClientAnormale()) return false;
        }

        // These helpers return true when the establishment does not match, so each one that
        // returns true rejects it. Non-numeric text in a number input matches no establishment.
        if (filtreDifferenceNombre(entreeCodeDepartement, inEtablissement.numeroDepartement)) return false;
        if (filtreDifferenceNombre(entreeCodePostal, inEtablissement.codePostal)) return false;
        if (filtreDifferenceText(entreeVille, inEtablissement.ville)) return false;
        if (filtreDifferenceText(entreeRegion, inEtablissement.nomRegion)) return false;
        if (filtreDifferenceText(entreeSecteur, inEtablissement.secteur)) return false;
        if (filtreDifferenceText(entreeNomEtablissement, inEtablissement.raisonSocial)) return false;
        if (filtreMin(entreeNbLitsMinimum, inEtablissement.nombreLits)) return false;
        if (filtreMax(entreeNbLitsMaximum, inEtablissement.nombreLits)) return false;
        if (filtreDifferenceNombre(entreeIdEtablissementBDD, inEtablissement.ID)) return false;
        if (filtreDifferenceNombre(entreeSiretBDD, inEtablissement.numSiret)) return false;
        if (filtreDateMin(entreeDateInscriptionMin, inEtablissement.facturation.dateInscription)) return false;
        if (filtreDateMax(entreeDateInscriptionMax, inEtablissement.facturation.dateInscription)) return false;
        if (filtreDateMin(entreeDateEngagementMin, inEtablissement.facturation.dateEngagement)) return false;
        if (filtreDateMax(entreeDateEngagementMax, inEtablissement.facturation.dateEngagement)) return false;
        if (filtreDateMin(entreeDateFinEngagementMin, inEtablissement.facturation.dateFinEngagement)) return false;
        if (filtreDateMax(entreeDateFinEngagementMax, inEtablissement.facturation.dateFinEngagement)) return false;

        // The dropdown index is shifted by one to reach the referent. For example, index 2
        // compares against listModerateurPelradex[1].ID. An index beyond the list applies no
        // referent filter.
        if (filtreReferentPelradex.value > 0 && filtreReferentPelradex.value - 1 < listModerateurPelradex.Count && inEtablissement.idReferentPelradex != listModerateurPelradex[filtreReferentPelradex.value - 1].ID) return false;

        // Empty when no grouping name was typed or no grouping matched, and then the grouping
        // condition is skipped.
        if (listIdGroupementPossible.Count > 0)
        {
            if (!listIdGroupementPossible.Contains(inEtablissement.idGroupementJuridique))
            {
                return false;
            }
        }
        // The ticket filters apply only when a subject is typed. The establishment needs at least
        // one ticket whose subject matches. If either ticket date is set, at least one of those
        // tickets must also fall within the dates. Dates set without a subject filter nothing.
        if (filtreSujetTicket.text != "")
        {
            List<Ticket> ticketCorrespondantAuSujet = Ticket.recupTicketVsSujet(Ticket.recupListTicketetablissement(inEtablissement.ID), filtreSujetTicket.text);
            if (filtreSujetTicket.text != "" && ticketCorrespondantAuSujet.Count == 0) return false;

            // Computed every time, but only checked when a date bound is actually chosen.
            List<Ticket> TicketFiltreTemps = Ticket.recupTicketEntre2Date(ticketCorrespondantAuSujet, choixDateMinTicket, choixDateMaxTicket);

            if (DateFiltre.verifDateChoisi(choixDateMinTicket) || DateFiltre.verifDateChoisi(choixDateMaxTicket))
            {
                if (TicketFiltreTemps.Count == 0) return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns true (reject) when something is typed and it is either not an integer or not equal
    /// to the value. The match is exact, not a prefix: "75" keeps 75, while "7" rejects 75.
    /// </summary>
    private bool filtreDifferenceNombre(InputField inText, int inNumero)
    {
        if (inText.text != "" && (!int.TryParse(inText.text, out int nombre) || nombre != inNumero)) return true;
        return false;
    }

    /// <summary>
    /// The same test, parsing as long. Overload resolution picks it when the field passed is a
    /// long.
    /// </summary>
    private bool filtreDifferenceNombre(InputField inText, long inNumero)
    {
        if (inText.text != "" && (!long.TryParse(inText.text, out long nombre) || nombre != inNumero)) return true;
        return false;
    }

    /// <summary>
    /// Minimum bound, inclusive. With "50" typed, an establishment with 40 beds is rejected and one
    /// with 50 beds is kept.
    /// </summary>
    private bool filtreMin(InputField inText, int inNumero)
    {
        if (inText.text != "" && (!int.TryParse(inText.text, out int nombre) || nombre > inNumero)) return true;
        return false;
    }

    /// <summary>
    /// Maximum bound, inclusive. With "50" typed, 60 beds is rejected and 50 is kept.
    /// </summary>
    private bool filtreMax(InputField inText, int inNumero)
    {
        if (inText.text != "" && (!int.TryParse(inText.text, out int nombre) || nombre < inNumero)) return true;
        return false;
    }
    /// <summary>
    /// Dates are compared as integers after the slashes are removed, in the order the digits
    /// appear. For example, "2021/03/12" becomes 20210312. An establishment with an empty date is
    /// rejected when this filter is set.
    /// </summary>
    private bool filtreDateMin(InputField inText, string inDate)
    {
        if (inText.text != "")
        {
            // A typed date that is not a number, or an establishment without this date, does not match.
            if (!int.TryParse(inText.text.Replace("/", ""), out int myDate) || inDate == "") return true;
            int inDateNombre = int.Parse(inDate.Replace("/", ""));
            // Later typed date than the establishment's date means below the minimum. Equal dates
            // pass, so the bound is inclusive.
            if (myDate > inDateNombre) return true;
        }
        return false;
    }

    /// <summary>
    /// Mirror of filtreDateMin, with the same conversion that removes the slashes. It rejects when
    /// the typed limit is earlier than the establishment's date, and equal dates pass.
    /// </summary>
    private bool filtreDateMax(InputField inText, string inDate)
    {
        if (inText.text != "")
        {
            // A typed date that is not a number, or an establishment without this date, does not match.
            if (!int.TryParse(inText.text.Replace("/", ""), out int myDate) || inDate == "") return true;
            int inDateNombre = int.Parse(inDate.Replace("/", ""));
           
            if (myDate < inDateNombre) return true;
        }
        return false;
    }
    
    /// <summary>
    /// Returns true (reject) when the typed text is not a substring of the value. Both sides go
    /// through FonctionGeneral.minusculeSansAccents first, and empty input never rejects.
    /// </summary>
    private bool filtreDifferenceText(InputField inText, string inString)
    {
        if (inText.text != "")
        {
            string filtreMinusculeSansAccent = FonctionGeneral.minusculeSansAccents(inText.text);
            string stringMinusculeSansAccent = FonctionGeneral.minusculeSansAccents(inString);
            if (!stringMinusculeSansAccent.Contains(filtreMinusculeSansAccent)) return true;
        }
        return false;
    }

    /// <summary>
    /// Always displays the static listEtablissementActuellementAffiche. Old rows are destroyed
    /// first, then the layout is chosen by InfoOM.moderationGroupement. When the list is empty, the
    /// old rows are still cleared and the screen is left without rows.
    /// </summary>
    IEnumerator afficherEtablissementFiltre()
    {

        popupChargement.Open("Chargement des établissements filtrés...");
        // Waits one frame so the popup shows before the rows are built.
        yield return null;

        supprimerAfficheursEtablissement();
        FonctionDebug.Log("On affiche " + listEtablissementActuellementAffiche.Count + " etablissements !");
        if (listEtablissementActuellementAffiche.Count > 0)
        {
            if (InfoOM.moderationGroupement)
            {
                afficheEtablissementFiltreModerationGroupement(listEtablissementActuellementAffiche);
            } else
            {
                afficheEtablissementFiltreModerationEtablissement(listEtablissementActuellementAffiche);
            }
        }

        // One more frame lets the new rows appear before the popup closes.
        yield return null;
        popupChargement.ClosePanel();
    }

    /// <summary>
    /// Normal mode: shows the single result view and adds one row per establishment, subject to the
    /// 1000-row cap in afficheEtablissement.
    /// </summary>
    private void afficheEtablissementFiltreModerationEtablissement(List<Etablissement> inListEtablissement)
    {
        if (inListEtablissement.Count > 0)
        {
            scrollViewEtablissement.SetActive(true);
            scrollViewEtablissementRecherche.SetActive(false);
            scrollViewEtablissementGroupement.SetActive(false);
            for (int i = 0; i < inListEtablissement.Count; i++)
            {
                afficheEtablissement(inListEtablissement[i]);
            }
        }
        else
        {
            dialog.Open("Aucun etablissement pour cette recherche", () => { });
        }
    }

    /// <summary>
    /// Grouping mode. The grouping's own establishments are added first, looked up by ID in the
    /// preload list whether or not they pass the filters. Then come establishments from
    /// listEtablissementFiltre that are not in the grouping. The parameter is only checked for
    /// emptiness.
    /// </summary>
    private void afficheEtablissementFiltreModerationGroupement(List<Etablissement> inListEtablissement)
    {
        if (initTermine)
        {
            if (inListEtablissement.Count > 0)
            {
                scrollViewEtablissement.SetActive(false);
                scrollViewEtablissementRecherche.SetActive(true);
                scrollViewEtablissementGroupement.SetActive(true);

                for (int i = 0; i < InfoOM.groupementEnModeration.listIdEtablissement.Count; i++)
                {
                    afficheEtablissement(Etablissement.recupEtablissementPrecharge(InfoOM.groupementEnModeration.listIdEtablissement[i]));
                }

                // The 500 limit counts positions in the filtered list, skipped members included.
                // For example, if 10 of the first 500 are already in the grouping, only 490 search
                // rows are added.
                for (int i = 0; i < listEtablissementFiltre.Count && i < 500; i++)
                {
                    if (!InfoOM.groupementEnModeration.listIdEtablissement.Contains(listEtablissementFiltre[i].ID))
                    {
                        afficheEtablissement(listEtablissementFiltre[i]);
                    }
                }
            }
            else
            {
                dialog.Open("Aucun etablissement pour cette recherche", () => { });
            }
        }
    }

    /// <summary>
    /// Skips null establishments and stops adding once 1000 rows exist across all containers. The
    /// parent container depends on the mode and, in grouping mode, on whether the grouping already
    /// contains the establishment.
    /// </summary>
    private void afficheEtablissement(Etablissement inEtablissement)
    {
        if (inEtablissement != null && listAfficheurEtablissement.Count < 1000)
        {
            GameObject support;
            if (InfoOM.moderationGroupement)
            {
                if (InfoOM.groupementEnModeration.listIdEtablissement.Contains(inEtablissement.ID))
                {
                    support = supportEtablissementGroupement;
                } else
                {
                    support = supportEtablissementRecherche;
                }
            } else
            {
                support = supportEtablissement;
            }
            // Clones the inactive template under the chosen container. The clone is then activated
            // and given its establishment and the shared dialog.
            GameObject afficheur = Instantiate(afficheurEtablissement, support.transform);
            afficheur.SetActive(true);
            afficheur.GetComponent<OM_AfficheurEtablissement>().init(inEtablissement, dialog);
            // Recorded so the next redisplay can destroy it and the CSV export can read its data.
            listAfficheurEtablissement.Add(afficheur.GetComponent<OM_AfficheurEtablissement>());
        }
    }

    /// <summary>
    /// Destroys the row GameObjects, then empties the list so that the cap and the export start
    /// again from zero.
    /// </summary>
    private void supprimerAfficheursEtablissement()
    {
        for (int i = 0; i < listAfficheurEtablissement.Count; i++)
        {
            Destroy(listAfficheurEtablissement[i].gameObject);
        }
        listAfficheurEtablissement.Clear();
    }

    /// <summary>
    /// Except when PlateformeUtilise.actuelle is 3, opens a save dialog for a .csv file, starting
    /// on the desktop. The callback only stores the chosen path, and Update continues from there.
    /// </summary>
    public void clicExportCVS()
    {
        if (PlateformeUtilise.actuelle != 3)
        {
            FileBrowser.SaveFilePanel("liste_etablissement", "liste_etablissement", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop), "liste_etablissement", new string[] { "csv" }, null, (bool canceled, string filePath) =>
                {
                    if (canceled)
                    {
                        FonctionDebug.Log("[Open File] Canceled");
                    } else
                    {
                        nouveauCheminExcel = filePath;
                        FonctionDebug.Log("[Open File] Selected file: " + filePath);
                    }
                }
            );
        }

    }

    /// <summary>
    /// Hand-off between the file browser callback and Update. A non-empty value means an export is
    /// waiting.
    /// </summary>
    string nouveauCheminExcel = "";

    /// <summary>
    /// Consumes a pending path once, then clears it, so each chosen path opens the choice dialog a
    /// single time.
    /// </summary>
    private void Update()
    {
        if (nouveauCheminExcel != "")
        {
            choixApresClicCSV(nouveauCheminExcel);
            nouveauCheminExcel = "";
        }
    }

    /// <summary>
    /// "Les emails" exports with filtering on and adds user rows. "Les établissements" exports one
    /// unfiltered row per displayed establishment. Cancel does nothing.
    /// </summary>
    public void choixApresClicCSV(string inEmplacementExport)
    {
        dialog.Open("Voulez vous voir tous les emails ou juste avoir la liste des etablissements ?", () => { exportCVS(inEmplacementExport, true, false); }, "Les emails", () => { exportCVS(inEmplacementExport, false, true); }, "Les établissements", () => { }, "Annuler", false);
    }

    /// <summary>
    /// Builds a 15-column table from the displayed rows, not from the filter list: a header row,
    /// then one row per establishment and, when requested, one row per user. User rows take the
    /// address from the establishment, the phone and e-mail from the user, and "-" in the columns
    /// that describe only the establishment.
    /// </summary>
    private void exportCVS(string inEmplacementExport, bool inFiltrerTestEtPelradex, bool inEtablissementSeulement)
    {

        List<string[]> afficheurFinal = new List<string[]>();
        // Shared by establishment rows and user rows, so with filtering on an address appears at
        // most once in the whole file.
        List<string> emailPresent = new List<string>();
        string[] titre = new string[]
        {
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
                "NbUtilisation 2 derniers mois"
                , "nbUtilisateurSupplementaire"
        };
        afficheurFinal.Add(titre);
        for (int i = 0; i < listAfficheurEtablissement.Count; i++)
        {
            string email = listAfficheurEtablissement[i].localEtablissement.email;
            string[] data;
            // When filtering is on, rows are kept only if their email has an "@", has not been
            // seen yet, and contains neither "pelradex" nor "test@". When filtering is off, every
            // row is written.
            if (!inFiltrerTestEtPelradex || (!emailPresent.Contains(email) && email.Contains("@") && !email.Contains("pelradex") && !email.Contains("test@")))
            {
                emailPresent.Add(email);
                data = new string[]
                {
                            FonctionTexte.filtreMauvaisCharPourExportCSV(listAfficheurEtablissement[i].localEtablissement.numeroDepartement.ToString()),
                            FonctionTexte.filtreMauvaisCharPourExportCSV(listAfficheurEtablissement[i].localEtablissement.nomDepartement),
                            FonctionTexte.filtreMauvaisCharPourExportCSV(listAfficheurEtablissement[i].localEtablissement.numSiret.ToString()),
                            FonctionTexte.filtreMauvaisCharPourExportCSV(listAfficheurEtablissement[i].localEtablissement.raisonSocial),
                            FonctionTexte.filtreMauvaisCharPourExportCSV(listAfficheurEtablissement[i].localEtablissement.adresse),
                            FonctionTexte.filtreMauvaisCharPourExportCSV(listAfficheurEtablissement[i].localEtablissement.codePostal.ToString()),
                            FonctionTexte.filtreMauvaisCharPourExportCSV(listAfficheurEtablissement[i].localEtablissement.ville),
                            FonctionTexte.filtreMauvaisCharPourExportCSV(listAfficheurEtablissement[i].localEtablissement.telephone),
                            FonctionTexte.filtreMauvaisCharPourExportCSV(listAfficheurEtablissement[i].localEtablissement.url),
                            FonctionTexte.filtreMauvaisCharPourExportCSV(listAfficheurEtablissement[i].localEtablissement.nombreLits.ToString()),
                            FonctionTexte.filtreMauvaisCharPourExportCSV(listAfficheurEtablissement[i].localEtablissement.nombreLitsFactures.ToString()),
                            FonctionTexte.filtreMauvaisCharPourExportCSV(listAfficheurEtablissement[i].localEtablissement.nomRegion),
                            FonctionTexte.filtreMauvaisCharPourExportCSV(listAfficheurEtablissement[i].localEtablissement.email),
                            FonctionTexte.filtreMauvaisCharPourExportCSV(listAfficheurEtablissement[i].afficheurNbUtilisationDernierMois.text),
                            FonctionTexte.filtreMauvaisCharPourExportCSV(listAfficheurEtablissement[i].localEtablissement.nbUtilisateurSupplementaire.ToString())
                };
                afficheurFinal.Add(data);
            }
            // User rows are added whether or not the establishment's own row passed the e-mail
            // filter.
            if (!inEtablissementSeulement)
            {
                for (int u = 0; u < listAfficheurEtablissement[i].localEtablissement.listIdUtilisateur.Count; u++)
                {
                    // Users are looked up in Utilisateur.listPreCharge. An ID with no match there
                    // adds no row.
                    Utilisateur utilisateurEtablissement = Utilisateur.recupUtilisateurAvecId(listAfficheurEtablissement[i].localEtablissement.listIdUtilisateur[u], Utilisateur.listPreCharge);

                    if (utilisateurEtablissement != null)
                    {
                        email = utilisateurEtablissement.contact.email;
                        // Same keep rule as for the establishment row, applied to the user's
                        // address.
                        if (!inFiltrerTestEtPelradex || (!emailPresent.Contains(email) && email.Contains("@") && !email.Contains("pelradex") && !email.Contains("test@")))
                        {
                            emailPresent.Add(email);
                            data = new string[]
                           {
                                FonctionTexte.filtreMauvaisCharPourExportCSV(listAfficheurEtablissement[i].localEtablissement.numeroDepartement.ToString()),
                                FonctionTexte.filtreMauvaisCharPourExportCSV(listAfficheurEtablissement[i].localEtablissement.nomDepartement),
                                FonctionTexte.filtreMauvaisCharPourExportCSV(listAfficheurEtablissement[i].localEtablissement.numSiret.ToString()),
                                FonctionTexte.filtreMauvaisCharPourExportCSV(listAfficheurEtablissement[i].localEtablissement.raisonSocial),
                                FonctionTexte.filtreMauvaisCharPourExportCSV(listAfficheurEtablissement[i].localEtablissement.adresse),
                                FonctionTexte.filtreMauvaisCharPourExportCSV(listAfficheurEtablissement[i].localEtablissement.codePostal.ToString()),
                                FonctionTexte.filtreMauvaisCharPourExportCSV(listAfficheurEtablissement[i].localEtablissement.ville),
                                FonctionTexte.filtreMauvaisCharPourExportCSV(utilisateurEtablissement.contact.telephone),
                                "-",
                                "-",
                                "-",
                                FonctionTexte.filtreMauvaisCharPourExportCSV(listAfficheurEtablissement[i].localEtablissement.nomRegion),
                                FonctionTexte.filtreMauvaisCharPourExportCSV(utilisateurEtablissement.contact.email),
                                "-",
                                "-"
                           };
                            afficheurFinal.Add(data);
                        }
                    }
                }
            }
        }
        // Copies the rows into a jagged array. Each row then becomes one line of fields joined by
        // commas.
        string[][] output = new string[afficheurFinal.Count][];

        for (int index = 0; index < output.Length; index++)
            output[index] = afficheurFinal[index];

        int length = output.GetLength(0);
        // No quoting is added when joining. Every value taken from the data has already gone
        // through FonctionTexte.filtreMauvaisCharPourExportCSV.
        string delimiter = ",";

        StringBuilder sb = new StringBuilder();

        for (int index = 0; index < length; index++)
            sb.AppendLine(string.Join(delimiter, output[index]));
        // File.CreateText creates the file or overwrites an existing one, writing UTF-8. WriteLine
        // adds one more line break after the text the builder already ended with a newline.
        StreamWriter sr2 = File.CreateText(inEmplacementExport);
        sr2.WriteLine(sb);
        sr2.Close();
    }

    /// <summary>
    /// Loading popup, opened and closed by init, the loading steps and the display coroutine.
    /// </summary>
    public PopupChargement popupChargement;

}
