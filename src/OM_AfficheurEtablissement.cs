/*
 * Fills one row of the establishment list from an Etablissement, then runs a coroutine that counts
 * how many of its uses, read from the server, fall within the last two months. init must run
 * first, because it stores the establishment that both the count and the moderation click rely on.
 * The count cell shows "-" until the read completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Une ligne de la liste des etablissements : nom, lieu, client ou non, et le nombre
/// d'utilisations des deux derniers mois (lu sur le serveur).
/// </summary>
public class OM_AfficheurEtablissement : MonoBehaviour
{
    public Text afficheurNom;
    public Text afficheurLieu;
    public Text afficheurClient;
    public Text afficheurNbUtilisationDernierMois;

    public Etablissement localEtablissement;

    public void init(Etablissement inEtablissement, DialogueModaleLauncher inDialog)
    {
        localEtablissement = inEtablissement;
        afficheurNom.text = inEtablissement.raisonSocial;
        afficheurLieu.text = inEtablissement.codePostal + " " + inEtablissement.ville;
        afficheurClient.text = inEtablissement.estClient() ? "Client" : "Non client";
        afficheurNbUtilisationDernierMois.text = "-";
        StartCoroutine(compterUtilisationsDeuxDerniersMois());
    }

    /// <summary>
    /// Ouvre l'etablissement de la ligne en moderation.
    /// </summary>
    public void clicModifierEtablissement()
    {
        // The chosen establishment reaches the moderation scene through this static field, which
        // must be set before the scene loads.
        InfoOM.etablissementEnModeration = localEtablissement;
        SceneControllerLauncher.loadByName("OM_ModerationEtablissment");
    }

    IEnumerator compterUtilisationsDeuxDerniersMois()
    {
        // A new reader component is added to this object on each count.
        LectureListVsIdEtablissementBDD lectureUtilisations = gameObject.AddComponent<LectureListVsIdEtablissementBDD>();
        yield return StartCoroutine(lectureUtilisations.lancerLecture("utilisations", localEtablissement.ID));
        List<UtilisationAnimation> listUtilisation = FonctionGeneral.recupListObjetApartirJson<UtilisationAnimation>(lectureUtilisations.recupTableauJson());

        // Example: on 15 March the limit is 15 January. A use dated 15 January still counts,
        // because only dates strictly older than the limit are left out.
        DateTime limite = DateTime.Today.AddMonths(-2);
        DateFiltre dateLimite = new DateFiltre { jour = limite.Day, mois = limite.Month, annee = limite.Year };
        // Uses whose date fails verifDateChoisi are dropped before the comparison.
        int nbUtilisation = listUtilisation.FindAll(u => DateFiltre.verifDateChoisi(u.dateAnimation) && !DateFiltre.date1StrictementPlusAncienne(u.dateAnimation, dateLimite)).Count;
        afficheurNbUtilisationDernierMois.text = nbUtilisation.ToString();
    }
}
