/*
 * Shows or hides a loading panel with its message. Every change goes through affichage, which
 * copies estOuvert and message onto the panel and the text; either of these may be left unset.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup d'attente affiche pendant un chargement, avec un texte optionnel.
/// </summary>
public class PopupChargement : MonoBehaviour
{
    public GameObject panneauChargement;
    public Text texteChargement;

    public bool estOuvert = false;
    public string message = "";

    private const string messageParDefaut = "Chargement...";

    /// <summary>
    /// The panel is hidden at load unless estOuvert is already true, as when Open ran before Awake.
    /// </summary>
    private void Awake()
    {
        if (!estOuvert)
        {
            affichage();
        }
    }

    public void Open()
    {
        Open(messageParDefaut);
    }

    public void Open(string inMessage)
    {
        estOuvert = true;
        message = inMessage;
        affichage();
    }

    public void ClosePanel()
    {
        estOuvert = false;
        message = "";
        affichage();
    }

    void affichage()
    {
        if (panneauChargement != null)
        {
            panneauChargement.SetActive(estOuvert);
        }
        if (texteChargement != null)
        {
            texteChargement.text = message;
        }
    }
}
