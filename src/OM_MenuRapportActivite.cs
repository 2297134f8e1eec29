/*
 * Shows the report menu preset with a period and two content toggles. On launch it checks the
 * chosen dates and hands them, with the toggle states, to Mc_GenererRapportDactivite.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu d'ouverture du rapport d'activite : la periode et les contenus a lire, puis le lancement.
/// </summary>
public class OM_MenuRapportActivite : MonoBehaviour
{
    public ChoixDate choixDateDebut;
    public ChoixDate choixDateFin;
    public Toggle toggleLectureAnimation;
    public Toggle toggleLectureJukeBox;
    public Mc_GenererRapportDactivite rapportActivite;
    public DialogueModaleLauncher dialog;

    public void init(DateFiltre inDateDebut, DateFiltre inDateFin, bool inLectureAnimation, bool inLectureJukeBox)
    {
        // init also activates the menu, so calling it is what opens the menu.
        gameObject.SetActive(true);
        choixDateDebut.init(inDateDebut);
        choixDateFin.init(inDateFin);
        toggleLectureAnimation.isOn = inLectureAnimation;
        toggleLectureJukeBox.isOn = inLectureJukeBox;
    }

    public void clicLancerRapport()
    {
        DateFiltre dateDebut = choixDateDebut.recupDate();
        DateFiltre dateFin = choixDateFin.recupDate();
        // Refused when either date fails verifDateChoisi or when the end is strictly before the
        // start. A start and end on the same day pass.
        if (!DateFiltre.verifDateChoisi(dateDebut) || !DateFiltre.verifDateChoisi(dateFin) || DateFiltre.date1StrictementPlusAncienne(dateFin, dateDebut))
        {
            dialog.Open("Veuillez choisir une date de début et une date de fin valides", delegate () { }, "OK");
            return;
        }
        rapportActivite.lancerRapport(dateDebut, dateFin, toggleLectureAnimation.isOn, toggleLectureJukeBox.isOn);
    }
}
