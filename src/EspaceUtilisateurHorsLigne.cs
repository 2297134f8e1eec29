/*
 * Serializable snapshot of a user's session for offline use: the user, the establishment, access
 * flags, level, last connection, a password field, read communication IDs and proxy settings. The
 * billing of an establishment can be applied in two ways. majEspaceUtilisateurAvecEtablissement
 * copies it as is, while rehausseEspaceUtilisateurAvecEtablissement only ever raises access and
 * level. A static helper rebuilds the stored offline animations from a list of folders.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EspaceUtilisateurHorsLigne
{
    public int derniereVersionLogicielEnregistree;

    public Utilisateur utilisateurActuel = new Utilisateur();
    public Etablissement etablissementActuel = new Etablissement();

    public int niveauUtilisateur;
    public bool accesAnimation;
    public bool accesJukeBox;
    public bool accesRemueMeninge;
    public bool accesGazette;
    public bool accesGazetteEditable;
    public bool compteEssaiActif;

    public DateFiltre dateDerniereConnexion = new DateFiltre();

    public string affichageEtoile = "";
    public string motDePasseHache = "";

    /// <summary>
    /// IDs of communications already marked as read.
    /// </summary>
    public List<int> listIdCommunicationDejaLu = new List<int>();
    
    public string proxyUsed = "";
    public string portUsed = "";

    public EspaceUtilisateurHorsLigne()
    {
        utilisateurActuel = new Utilisateur();
        proxyUsed = "";
        portUsed = "";
    }

    /// <summary>
    /// Each folder is checked for fichierQuestion.txt; folders without the file, or whose file
    /// reads as null, are skipped. The result keeps the folder order and can be shorter than the
    /// input.
    /// </summary>
    public static List<AnimationHorsLigne> recupListAnimationHorsLigneStocke(List<string> inListChemin)
    {
        List<AnimationHorsLigne> localListAnimation = new List<AnimationHorsLigne>();
        for (int i = 0; i < inListChemin.Count; i++)
        {
            if (System.IO.File.Exists(inListChemin[i] + "/fichierQuestion.txt"))
            {
                AnimationHorsLigne rechercheAnimation = FonctionGeneral.lireObjetFichierTexte<AnimationHorsLigne>(inListChemin[i] + "/fichierQuestion.txt");
                if (rechercheAnimation != null)
                {
                    localListAnimation.Add(rechercheAnimation);
                }
            }
        }
        return localListAnimation;
    }

    /// <summary>
    /// Overwrites every flag and the level, so access can be removed and the level lowered.
    /// </summary>
    public void majEspaceUtilisateurAvecEtablissement(Etablissement inEtablissement)
    {
        accesAnimation = inEtablissement.facturation.accesAnimation;
        accesJukeBox = inEtablissement.facturation.accesJukeBox;
        accesRemueMeninge = inEtablissement.facturation.accesRemueMeninge;
        accesGazette = inEtablissement.facturation.accesGazette;
        accesGazetteEditable = inEtablissement.facturation.accesGazetteEditable;
        niveauUtilisateur = inEtablissement.facturation.nouveauNiveauUtilisateur;
    }

    /// <summary>
    /// Only grants: a true flag sets access, and a false one leaves it as it is. For the level,
    /// current 2 with billing 1 stays 2, while billing 3 raises it to 3.
    /// </summary>
    public void rehausseEspaceUtilisateurAvecEtablissement(Etablissement inEtablissement)
    {
        if (inEtablissement.facturation.accesAnimation)
        {
            accesAnimation = true;
        }
        if (inEtablissement.facturation.accesJukeBox)
        {
            accesJukeBox = true;
        }
        if(inEtablissement.facturation.accesRemueMeninge)
        {
            accesRemueMeninge = true;
        }
        if (inEtablissement.facturation.accesGazette)
        {
            accesGazette = true;
        }
        if (inEtablissement.facturation.accesGazetteEditable)
        {
            accesGazetteEditable = true;
        }
        if (niveauUtilisateur < inEtablissement.facturation.nouveauNiveauUtilisateur)
        {
            niveauUtilisateur = inEtablissement.facturation.nouveauNiveauUtilisateur;
        }
    }
}
