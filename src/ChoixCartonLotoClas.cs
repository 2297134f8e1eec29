using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Attribution des cartons du loto classique aux residents (scene LotoChoixParticipants).
/// </summary>
public class ChoixCartonLotoClas : MonoBehaviour
{
    /// <summary>
    /// Vrai une fois les cartons attribues pour la partie.
    /// </summary>
    public static bool participantDejaChoisi = false;

    /// <summary>
    /// Numeros des cartons deja attribues.
    /// </summary>
    public static List<string> listNumeroDejaUtilisee = new List<string>();

    public static List<AfficheurReferenceLotoClas> listAfficheurCarton = new List<AfficheurReferenceLotoClas>();

    public GameObject afficheurCarton;
    public GameObject supportAfficheurCarton;
    public InputField entreeNumeroCarton;
    public DialogueModaleLauncher dialog;

    void Start()
    {
        afficheurCarton.SetActive(false);
        listNumeroDejaUtilisee.Clear();
        listAfficheurCarton.Clear();
        foreach (KeyValuePair<int, string> carton in AnimationAutomate.infoLotoLotoClas.nameCarton)
        {
            afficherCarton(carton.Key.ToString(), carton.Value);
        }
    }

    void afficherCarton(string inNumero, string inNomResident)
    {
        GameObject afficheurCartonInstance = Instantiate(afficheurCarton, supportAfficheurCarton.transform);
        afficheurCartonInstance.SetActive(true);
        AfficheurReferenceLotoClas localAfficheur = afficheurCartonInstance.GetComponent<AfficheurReferenceLotoClas>();
        localAfficheur.entreeNumero.text = inNumero;
        localAfficheur.entreeNomResident.text = inNomResident;
        listAfficheurCarton.Add(localAfficheur);
        listNumeroDejaUtilisee.Add(inNumero);
    }

    /// <summary>
    /// Un carton de plus, au numero saisi; le nom du resident se saisit dans sa ligne.
    /// </summary>
    public void clicAjouterCarton()
    {
        int numero;
        if (!int.TryParse(FonctionGeneral.obtenirSaisiText(entreeNumeroCarton), out numero) || listNumeroDejaUtilisee.Contains(numero.ToString()))
        {
            dialog.Open("Ce numéro de carton est invalide ou déjà attribué", () => { });
            return;
        }
        afficherCarton(numero.ToString(), "");
        entreeNumeroCarton.text = "";
    }

    /// <summary>
    /// Les cartons des lignes, avec le nom de leur resident, sont ceux de la partie; retour au boulier.
    /// </summary>
    public void clicValiderAttribution()
    {
        AnimationAutomate.infoLotoLotoClas.nameCarton.Clear();
        for (int i = 0; i < listAfficheurCarton.Count; i++)
        {
            AnimationAutomate.infoLotoLotoClas.nameCarton[int.Parse(listAfficheurCarton[i].entreeNumero.text)] = FonctionGeneral.obtenirSaisiText(listAfficheurCarton[i].entreeNomResident);
        }
        participantDejaChoisi = true;
        SceneControllerLauncher.loadByName("BoulierLoto");
    }
}
