/*
 * Edits the communication element held in ElementCommunication.elementCommEnEdition. init copies
 * its fields into the form and shows one row per target site. The validate button checks the form,
 * asks for confirmation when the element is active, and writes it to the element_communication
 * table. Choosing sites goes through the OM_ChoixEtablissement scene: the form is first copied
 * back into the static element, and on return the IDs left in listEtablissementAajouter are merged
 * in. The static element is therefore the state shared across scene loads, and it only reflects
 * the form once recuperationElementSaufParticipant has run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Co_EditionElementCommunication : MonoBehaviour
{
    //les champs
    public Text afficheurId;
    public InputField entreeNom;
    public InputField description;
    public InputField entreeLienUrlExterne;
    public InputField entreeNomUrl;

    //image
    public RechercherImagePC rechercheImage;

    //les établissements participants
    public static List<int> listEtablissementAajouter = new List<int>();
    public GameObject afficheurEtablissementCible;
    public GameObject supportAfficheurEtablissementCible;
    /// <summary>
    /// Holds the site rows in display order. Entries for rows the user deleted compare equal to
    /// null.
    /// </summary>
    private List<Co_AfficheurEtablissement> listAfficheurEtablissementCible = new List<Co_AfficheurEtablissement>();

    //date d'apparition et de disparition
    public ChoixDate choixDateApparition;
    public ChoixDate choixDateDisparition;

    //version logiciel min et max
    public InputField versionLogicielMin;
    public InputField versionLogicielMax;

    //pour ehpad ou autre
    public Toggle choixPourEhpad;
    public Toggle choixPourResidenceService;

    //checkBox Actif
    public Toggle choixActif;
    public Toggle choixPlanning3mois;

    //utilitaire
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;
    /// <summary>
    /// Set to true by clicAjouterParticipants and back to false in Awake whenever this screen
    /// loads.
    /// </summary>
    public static bool enCoursDedition = false;

    private void Awake()
    {
        afficheurEtablissementCible.SetActive(false);
        enCoursDedition = false;
    }

    private void Start()
    {
        // The loading popup stays open until init has filled the form.
        popupChargement.Open();
        StartCoroutine(init());
    }

    private void Update()
    {

    }

    IEnumerator init()
    {
        // With no element to edit, the form stays empty and only the popup is closed.
        if (ElementCommunication.elementCommEnEdition != null)
        {
            //les champs
            afficheurId.text = ElementCommunication.elementCommEnEdition.ID.ToString();
            entreeNom.text = ElementCommunication.elementCommEnEdition.nom;
            description.text = ElementCommunication.elementCommEnEdition.description;
            entreeLienUrlExterne.text = ElementCommunication.elementCommEnEdition.urlExterne;
            entreeNomUrl.text = ElementCommunication.elementCommEnEdition.nomURL;

            //Les images
            rechercheImage.initialisation(ElementCommunication.elementCommEnEdition.idImage, ElementCommunication.elementCommEnEdition.lienImage, "upload/Image/Notifications/");

            //la date d'apparation
            choixDateApparition.init(ElementCommunication.elementCommEnEdition.dateApparation);
            choixDateDisparition.init(ElementCommunication.elementCommEnEdition.dateDisparition);

            //la version logiciel min et max
            versionLogicielMin.text = ElementCommunication.elementCommEnEdition.versionLogicielMinimumInclus.ToString();
            versionLogicielMax.text = ElementCommunication.elementCommEnEdition.versionLogicielMaximumInclus.ToString();


            //le choix pour ehpad ou non
            choixPourEhpad.isOn = ElementCommunication.elementCommEnEdition.pourEhpad;
            choixPourResidenceService.isOn = ElementCommunication.elementCommEnEdition.pourResidenceService;

            //le choix actif
            choixActif.isOn = ElementCommunication.elementCommEnEdition.actif;
            // Every field and toggle is set from the element, so a return from site selection
            // shows the values copied there before leaving.
            choixPlanning3mois.isOn = ElementCommunication.elementCommEnEdition.planning3mois;
            
            //les participants, seul fonction un peu plus lourde
            if (listEtablissementAajouter.Count > 0)
            {
                // Sites picked on the selection screen are added only when they are not already
                // targeted, so picking the same site twice keeps a single ID. The list is then
                // cleared so that a later init doesn't add them again.
                for (int ii = 0;  ii < listEtablissementAajouter.Count; ii++)
                {
                    if (!ElementCommunication.elementCommEnEdition.listIdEtablissementCible.Contains(listEtablissementAajouter[ii]))
                    {
                        ElementCommunication.elementCommEnEdition.listIdEtablissementCible.Add(listEtablissementAajouter[ii]);
                    }
                }
                listEtablissementAajouter.Clear();
            }
            // The sites are read here when no other screen has loaded them (OM_ChoixEtablissement).
            if (ElementCommunication.elementCommEnEdition.listIdEtablissementCible.Count > 0 && Etablissement.listPreCharge.Count == 0)
            {
                // The parsed result replaces Etablissement.listPreCharge, which the lookup below
                // searches.
                LectureBDD lectureEtablissement = gameObject.AddComponent<LectureBDD>();
                yield return StartCoroutine(lectureEtablissement.lancerLecture("etablissement", true));
                Etablissement.listPreCharge = FonctionGeneral.recupListObjetApartirJson<Etablissement>(lectureEtablissement.recupTableauJson());
            }
            for (int ii = 0; ii < ElementCommunication.elementCommEnEdition.listIdEtablissementCible.Count; ii++)
            {
                // An ID with no matching preloaded site gets no row. Since the save rebuilds the
                // target list from the rows, a save drops that ID.
                Etablissement localEtablissement = Etablissement.recupEtablissementPrecharge(ElementCommunication.elementCommEnEdition.listIdEtablissementCible[ii]);
                if (localEtablissement != null)
                {
                    afficherEtablissement(localEtablissement);
                }
            }
        }

        popupChargement.ClosePanel();
        yield break;
    }

    void afficherEtablissement(Etablissement inEtablissement)
    {
        // Clones of the hidden template are inactive, hence the explicit activation.
        GameObject afficherEtablissementInstance = Instantiate(afficheurEtablissementCible, supportAfficheurEtablissementCible.transform);
        afficherEtablissementInstance.SetActive(true);
        listAfficheurEtablissementCible.Add(afficherEtablissementInstance.GetComponent<Co_AfficheurEtablissement>());
        listAfficheurEtablissementCible[listAfficheurEtablissementCible.Count- 1].init(inEtablissement, this);

    }

    public void clicValiderCreationElementCommunication()
    {
        if (verificationChamp())
        {
            // Only an active element asks for confirmation. Cancelling leaves the form as it is.
            if (choixActif.isOn)
            {
                dialog.Open("Attention ! Cette communication sera visible pour les clients ! ",
                            () =>
                            {
                                popupChargement.Open();
                                StartCoroutine(enregistrementElementCommunication());
                            },
                            "Valider",
                            () =>
                            {
                                return;
                            },
                            "Annuler");
            }
            else
            {
                popupChargement.Open();
                StartCoroutine(enregistrementElementCommunication());
            }
        }
    }

    public void clicAjouterParticipants()
    {
        // The static list is emptied so that only the selection screen's picks are merged on
        // return.
        Co_EditionElementCommunication.enCoursDedition = true;
        Co_EditionElementCommunication.listEtablissementAajouter.Clear();

        // The form is copied into the static element because init restores the form from there on
        // return. The target list is not touched here, so a row deleted before this trip comes
        // back on return.
        recuperationElementSaufParticipant();

        SceneControllerLauncher.loadByName("OM_ChoixEtablissement");
    }

    public void clicAnnuler()
    {
        dialog.Open("Êtes-vous sûr de vouloir annuler votre création ?",
                    () =>
                    {
                        // Nothing is saved here, and the list screen rereads the table when it
                        // loads.
                        SceneControllerLauncher.loadByName("Co_ChoixBandeauCommunication");
                    },
                    () =>
                    {
                        return;
                    });
    }

    public bool verificationChamp()
    {
        // The checks run in order and stop at the first failure, so only one message shows at a
        // time. The disappearance date is not required.
        if (entreeNom.text == "")
        {
            dialog.Open("Veuillez entrer un nom", () => { return; });
            return false;
        }

        if (description.text == "")
        {
            dialog.Open("Veuillez entrer une description", () => { return; });
            return false;
        }

        if (!DateFiltre.verifDateChoisi(choixDateApparition.recupDate()))
        {
            dialog.Open("Veuillez entrer une date", () => { return; });
            return false;
        }

        // Both versions must be whole numbers, and -1 means no limit.
        if(!int.TryParse(versionLogicielMin.text, out _) || !int.TryParse(versionLogicielMax.text, out _))
        {
            dialog.Open("Veuillez choisir les versions logiciels concernées (mettre -1 pour ignorer)", () => { return; });
            return false;
        }
        return true;
    }

    /// <summary>
    /// Copies the form into the static element, rebuilds its target list from the remaining rows,
    /// then writes it as JSON. Success is recognised only by one of two exact reply strings. Any
    /// other reply closes the popup and offers a retry, which runs this whole coroutine again.
    /// </summary>
    IEnumerator enregistrementElementCommunication()
    {
        popupChargement.Open("Création element communication...");
        yield return null;

        recuperationElementSaufParticipant();

        // The list is rebuilt from scratch: deleted rows compare equal to null and are skipped, as
        // are IDs of 0 or less and duplicates. Example: rows with IDs 4, 4 and a deleted 7 give a
        // list of just 4.
        ElementCommunication.elementCommEnEdition.listIdEtablissementCible.Clear();
        for (int ii = 0; ii < listAfficheurEtablissementCible.Count; ii++)
        {
            if (listAfficheurEtablissementCible[ii] != null)
            {
                int idEtablissement = listAfficheurEtablissementCible[ii].recupIdEtablissement();
                if (idEtablissement > 0 && !ElementCommunication.elementCommEnEdition.listIdEtablissementCible.Contains(idEtablissement))
                {
                    ElementCommunication.elementCommEnEdition.listIdEtablissementCible.Add(idEtablissement);
                }
            }
        }

        AjouterCaseBDD ajoutCaseBdd = gameObject.AddComponent<AjouterCaseBDD>();
        yield return null;
        // The element's ID, active flag and pourEhpad flag are passed alongside the JSON. The
        // remaining numeric arguments are fixed.
        yield return StartCoroutine(ajoutCaseBdd.ecrireDansBDD("element_communication", ElementCommunication.elementCommEnEdition.ID, JsonUtility.ToJson(ElementCommunication.elementCommEnEdition), 0, 
                                                                ElementCommunication.elementCommEnEdition.actif, ElementCommunication.elementCommEnEdition.pourEhpad, -1, -1));

        // Both replies count as success, so creating and updating share this path.
        if (ajoutCaseBdd.recupRetourPhp() == "Ajout reussi" || ajoutCaseBdd.recupRetourPhp() == "MAJ reussi!")
        {
            SceneControllerLauncher.loadByName("Co_ChoixBandeauCommunication");
        }
        else
        {
            // The writer component is removed before a retry, so each attempt starts with a fresh
            // one.
            Destroy(ajoutCaseBdd);
            popupChargement.ClosePanel();
            dialog.Open("Echec de l'enregistrement de l'element de communication...", 
                                () =>
                                {
                                    StartCoroutine(enregistrementElementCommunication());
                                },
                                "Réessayer",
                                () =>
                                {
                                    return;
                                },
                                "Abandonner");
        }
    }

    void recuperationElementSaufParticipant()
    {
        // Sites are left out here; only enregistrementElementCommunication rebuilds them, from the
        // rows.
        ElementCommunication.elementCommEnEdition.nom = entreeNom.text;
        ElementCommunication.elementCommEnEdition.description = description.text;
        ElementCommunication.elementCommEnEdition.urlExterne = entreeLienUrlExterne.text;
        ElementCommunication.elementCommEnEdition.nomURL = entreeNomUrl.text;
        ElementCommunication.elementCommEnEdition.idImage = rechercheImage.idDonneeImage;

        // The dates are copied as they are; a version that is not a number keeps its last value
        // (verificationChamp refuses it before a save).
        ElementCommunication.elementCommEnEdition.dateApparation = choixDateApparition.recupDate();
        ElementCommunication.elementCommEnEdition.dateDisparition = choixDateDisparition.recupDate();
        ElementCommunication.elementCommEnEdition.versionLogicielMinimumInclus = int.TryParse(versionLogicielMin.text, out int versionMin) ? versionMin : ElementCommunication.elementCommEnEdition.versionLogicielMinimumInclus;
        ElementCommunication.elementCommEnEdition.versionLogicielMaximumInclus = int.TryParse(versionLogicielMax.text, out int versionMax) ? versionMax : ElementCommunication.elementCommEnEdition.versionLogicielMaximumInclus;

        ElementCommunication.elementCommEnEdition.pourEhpad = choixPourEhpad.isOn;
        ElementCommunication.elementCommEnEdition.pourResidenceService = choixPourResidenceService.isOn;

        ElementCommunication.elementCommEnEdition.actif = choixActif.isOn;
        ElementCommunication.elementCommEnEdition.planning3mois = choixPlanning3mois.isOn;
    }
}
