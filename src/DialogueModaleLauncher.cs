using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fenetre modale : un message et jusqu'a trois boutons, chacun avec son action. Un clic sur un
/// bouton ferme la fenetre puis lance l'action du bouton.
/// </summary>
public class DialogueModaleLauncher : MonoBehaviour
{
    public GameObject panneauModal;
    public Text texteMessage;

    public bool estOuvert = false;
    public string message = "";
    public List<string> libellesBoutons = new List<string>();
    /// <summary>
    /// Dernier choix passe a la forme a trois boutons (croix de fermeture affichee ou non).
    /// </summary>
    public bool croixFermetureVisible = false;

    private List<Action> actionsBoutons = new List<Action>();

    private void Awake()
    {
        if (!estOuvert)
        {
            affichage();
        }
    }

    public void Open(string inMessage)
    {
        Open(inMessage, null, "OK");
    }

    public void Open(string inMessage, Action inActionOk)
    {
        Open(inMessage, inActionOk, "OK");
    }

    public void Open(string inMessage, Action inActionOui, Action inActionNon)
    {
        Open(inMessage, inActionOui, "Oui", inActionNon, "Non");
    }

    public void Open(string inMessage, Action inAction1, string inLibelle1)
    {
        ouvrir(inMessage, new List<Action> { inAction1 }, new List<string> { inLibelle1 }, false);
    }

    public void Open(string inMessage, Action inAction1, string inLibelle1, Action inAction2, string inLibelle2)
    {
        ouvrir(inMessage, new List<Action> { inAction1, inAction2 }, new List<string> { inLibelle1, inLibelle2 }, false);
    }

    public void Open(string inMessage, Action inAction1, string inLibelle1, Action inAction2, string inLibelle2, Action inAction3, string inLibelle3, bool inCroixFermetureVisible)
    {
        ouvrir(inMessage, new List<Action> { inAction1, inAction2, inAction3 }, new List<string> { inLibelle1, inLibelle2, inLibelle3 }, inCroixFermetureVisible);
    }

    /// <summary>
    /// Previent qu'une page vient de s'ouvrir dans le navigateur.
    /// </summary>
    public void OpenMessageOuvertureNavigateur()
    {
        Open("La page s'ouvre dans votre navigateur internet.");
    }

    /// <summary>
    /// Previent que l'abonnement ne donne pas acces a cette fonctionnalite.
    /// </summary>
    public void ouvrirMessageDexpiration()
    {
        Open("Votre abonnement a expiré ou ne comprend pas cette fonctionnalité. Contactez Pelradex pour le renouveler.");
    }

    /// <summary>
    /// Clic sur le bouton numero inIndex (0 pour le premier) : la fenetre se ferme, puis l'action
    /// du bouton est lancee (elle peut rouvrir la fenetre).
    /// </summary>
    public void clicBouton(int inIndex)
    {
        if (!estOuvert || inIndex < 0 || inIndex >= actionsBoutons.Count)
        {
            FonctionDebug.Log("Dialogue : pas de bouton " + inIndex.ToString());
            return;
        }
        Action actionChoisie = actionsBoutons[inIndex];
        ClosePanel();
        if (actionChoisie != null)
        {
            actionChoisie();
        }
    }

    /// <summary>
    /// Ferme l'application (bouton "Fermer Pelradex").
    /// </summary>
    public void fermetureAppli()
    {
        Application.Quit();
    }

    public void ClosePanel()
    {
        estOuvert = false;
        message = "";
        libellesBoutons = new List<string>();
        actionsBoutons = new List<Action>();
        affichage();
    }

    void ouvrir(string inMessage, List<Action> inActions, List<string> inLibelles, bool inCroixFermetureVisible)
    {
        FonctionDebug.Log("Dialogue : " + inMessage);
        estOuvert = true;
        message = inMessage;
        actionsBoutons = inActions;
        libellesBoutons = inLibelles;
        croixFermetureVisible = inCroixFermetureVisible;
        affichage();
    }

    void affichage()
    {
        if (panneauModal != null)
        {
            panneauModal.SetActive(estOuvert);
        }
        if (texteMessage != null)
        {
            texteMessage.text = message;
        }
    }
}
