using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Une marche de l'escalier de mots : la lettre ajoutee au mot precedent, et le mot, cache (une
/// case par lettre) ou decouvert.
/// </summary>
public class AfficheurMotEscalier : MonoBehaviour
{
    public Text affichageLettreAjoutee;
    public Text affichageMot;

    private string mot = "";

    public void init(string inLettreAjoutee, string inMot, bool inDecouvert)
    {
        mot = inMot;
        affichageLettreAjoutee.text = inLettreAjoutee == "" ? "" : "+ " + inLettreAjoutee;
        if (inDecouvert)
        {
            decouvrirMot();
        }
        else
        {
            recouvrirMot();
        }
    }

    public void decouvrirMot()
    {
        affichageMot.text = mot;
    }

    public void recouvrirMot()
    {
        affichageMot.text = new string('_', mot.Length);
    }
}
