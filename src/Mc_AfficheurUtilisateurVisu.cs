using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Une ligne de la liste des utilisateurs d'un etablissement.
/// </summary>
public class Mc_AfficheurUtilisateurVisu : MonoBehaviour
{
    public Text nomUtilisateur;
    public Text emailUtilisateur;

    public void init(Utilisateur inUtilisateur, DialogueModaleLauncher inDialog, PopupChargement inPopupChargement)
    {
        nomUtilisateur.text = inUtilisateur.contact.prenom + " " + inUtilisateur.contact.nom;
        emailUtilisateur.text = inUtilisateur.contact.email;
    }
}
