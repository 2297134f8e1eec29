/*
 * Shows a DateFiltre in three text fields and reads them back. It builds a new DateFiltre and
 * gives it the typed values only when all three fields parse and together form a real calendar
 * date.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Saisie d'une date en trois champs (jour, mois, annee); des champs vides ou invalides donnent
/// une date non choisie.
/// </summary>
public class ChoixDate : MonoBehaviour
{
    public InputField saisiJour;
    public InputField saisiMois;
    public InputField saisiAnnee;

    public void init(DateFiltre inDate)
    {
        // A date that was not chosen leaves all three fields empty instead of showing its numbers.
        if (DateFiltre.verifDateChoisi(inDate))
        {
            saisiJour.text = inDate.jour.ToString();
            saisiMois.text = inDate.mois.ToString();
            saisiAnnee.text = inDate.annee.ToString();
        }
        else
        {
            saisiJour.text = "";
            saisiMois.text = "";
            saisiAnnee.text = "";
        }
    }

    public DateFiltre recupDate()
    {
        DateFiltre dateSaisie = new DateFiltre();
        int jour, mois, annee;
        // Example: 29/2/2023 is refused because February 2023 has 28 days, while 29/2/2024 is
        // accepted.
        if (int.TryParse(saisiJour.text.Trim(), out jour) && int.TryParse(saisiMois.text.Trim(), out mois) && int.TryParse(saisiAnnee.text.Trim(), out annee)
            && annee > 0 && mois >= 1 && mois <= 12 && jour >= 1 && jour <= System.DateTime.DaysInMonth(annee, mois))
        {
            dateSaisie.jour = jour;
            dateSaisie.mois = mois;
            dateSaisie.annee = annee;
        }
        return dateSaisie;
    }
}
