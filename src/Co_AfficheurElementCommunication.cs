/*
 * Fills one row of the communication list from an ElementCommunication: the name, both dates (or
 * "-" when a date is unset), and a status text built from the active flag and today's date. A
 * click stores the element as the one to edit and opens the edit scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class Co_AfficheurElementCommunication : MonoBehaviour
{
    public Text nomElementComm;
    public Text dateApparition;
    public Text dateDisparition;
    public Text status;
    public GameObject flagPlanning3mois;

    private ElementCommunication localElementCommunication;

    private void Start()
    {
    }

    private void Update()
    {

    }

    public void init(ElementCommunication inElementCommunication)
    {
        // The flag is hidden first and shown only for an active element that has the three-month
        // planning flag.
        flagPlanning3mois.SetActive(false);

        localElementCommunication = inElementCommunication;
        nomElementComm.text = inElementCommunication.nom;

        if (DateFiltre.verifDateChoisi(inElementCommunication.dateApparation))
        {
            dateApparition.text = inElementCommunication.dateApparation.recupDateTexte();
        }
        else
        {
            dateApparition.text = "-";
        }

        if (DateFiltre.verifDateChoisi(inElementCommunication.dateDisparition))
        {
            dateDisparition.text = inElementCommunication.dateDisparition.recupDateTexte();
        }
        else
        {
            dateDisparition.text = "-";
        }

        if (inElementCommunication.actif)
        {
            // The checks run in order: not yet started, then already ended, otherwise running.
            // Example: with an appearance on the 10th and today the 5th, the status is "Sera
            // actif". With today after the end date, it is "N'est plus actif".
            if (DateFiltre.date1StrictementPlusAncienne(DateFiltre.dateAujourdhui, inElementCommunication.dateApparation))
            {
                status.text = "Sera actif\nle " + inElementCommunication.dateApparation.recupDateTexte();
            }
            else if (DateFiltre.date1StrictementPlusAncienne(inElementCommunication.dateDisparition, DateFiltre.dateAujourdhui))
            {
                status.text = "N'est plus actif\ndepuis le " + inElementCommunication.dateDisparition.recupDateTexte();
            }
            else
            {
                status.text = "Actif\njusqu'au " + inElementCommunication.dateDisparition.recupDateTexte();
            }

            if (inElementCommunication.planning3mois)
            {
                status.text += " (planning 3 mois)";
                flagPlanning3mois.SetActive(true);
            }
        }
        else
        {
            // An inactive element shows only this text, whatever its dates.
            status.text = "Inactif";
        }
    }

    public void clicEditionElementCommuncation()
    {
        // The edit scene reads this static field, so it is set before the scene loads.
        ElementCommunication.elementCommEnEdition = localElementCommunication;
        SceneControllerLauncher.loadByName("Co_EditionElementCommunication");
    }
}
