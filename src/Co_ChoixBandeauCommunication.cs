/*
 * Lists communication elements for editing. Each run clears ElementCommunication.listPreCharge,
 * reads the element_communication table, parses it into that list and adds one row per element
 * that matches the inactive toggle. Switching the toggle destroys every row and runs the full read
 * again. Buttons lead to a new element or back to an admin home.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Co_ChoixBandeauCommunication : MonoBehaviour
{
    public GameObject supportAfficheurCommunication;
    public GameObject afficheurCommunication;
    public Toggle choixAfficherInactif;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    private List<GameObject> listAfficheurCommunication = new List<GameObject>();

    private void Start()
    {
        // The template is hidden before any clone is made, so each clone must be activated.
        afficheurCommunication.SetActive(false);
        StartCoroutine(afficherToutLesCommunication());
    }

    private void Update()
    {

    }

    IEnumerator afficherToutLesCommunication()
    {
        ElementCommunication.listPreCharge.Clear();

        LectureBDD lireEnsembleCommunication = gameObject.AddComponent<LectureBDD>();
        yield return null;
        yield return StartCoroutine(lireEnsembleCommunication.lancerLecture("element_communication", false, ""));

        // A failed parse only writes a log line here, and the loop below still runs over the list.
        if (!FonctionGeneral.tentativeEnregistrementJSONDansList<ElementCommunication>("Element Communication", lireEnsembleCommunication.recupTableauJson(), ElementCommunication.listPreCharge, dialog, popupChargement))
        {
            FonctionDebug.Log("erreur chargement des communications Pelradex");
        }
        Destroy(lireEnsembleCommunication);

        for (int ii = 0; ii < ElementCommunication.listPreCharge.Count; ii++)
        {
            afficherCommunication(ElementCommunication.listPreCharge[ii]);
        }
    }

    void afficherCommunication(ElementCommunication inCommunicaitonPelradex)
    {
        // This works as an exclusive or: with the toggle on only inactive elements are shown, with
        // it off only active ones, and never both.
        if ((choixAfficherInactif.isOn && !inCommunicaitonPelradex.actif)
            || (inCommunicaitonPelradex.actif && !choixAfficherInactif.isOn))
        {
            GameObject afficheurCommunicationInstance = Instantiate(afficheurCommunication, supportAfficheurCommunication.transform);
            afficheurCommunicationInstance.SetActive(true);
            afficheurCommunicationInstance.GetComponent<Co_AfficheurElementCommunication>().init(inCommunicaitonPelradex);
            listAfficheurCommunication.Add(afficheurCommunicationInstance);
        }
    }

    public void clicRetour()
    {
        // Moderation mode wins over group admin. When neither is set, the button does nothing.
        if (InfoGeneral.enModeration)
        {
            SceneControllerLauncher.loadByName("AccueilAdmin");
        }
        else if (AG_AccueilAdminGroupement.adminGroupementEnCours)
        {
            SceneControllerLauncher.loadByName("AG_AccueilAdminGroupement");
        }
    }

    public void clicCreationNouvelleCommunication()
    {
        // A new element is stored as the one to edit before the edit scene loads.
        ElementCommunication.elementCommEnEdition = new ElementCommunication();
        SceneControllerLauncher.loadByName("Co_EditionElementCommunication");
    }

    public void clicAfficherCommunicationDesative()
    {
        destructionDesCommunicationsAffiches();
        StartCoroutine(afficherToutLesCommunication());
    }

    void destructionDesCommunicationsAffiches()
    {
        // Rows are destroyed and the list is emptied before the reread, so no row is shown twice.
        for (int ii = 0; ii < listAfficheurCommunication.Count; ii++)
        {
            Destroy(listAfficheurCommunication[ii].gameObject);
        }
        listAfficheurCommunication.Clear();
    }
}
