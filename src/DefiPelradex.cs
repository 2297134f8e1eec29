/*
 * Holds a serializable challenge record with its participants, plus static helpers that pick the
 * challenge to show. estCompatibleAvecMonStatus decides whether a challenge is visible, based on
 * the current grouping, the current establishment, admin or moderation mode, and today's date.
 * recuperationDuDefiEnCours filters a list with that test and keeps the entry that
 * verifiDefi1plusActuel prefers. updateParticipation merges one usage record into the matching
 * participant. updateToutLesScoresParticipant recomputes each participant's score and fills in its
 * name from the preloaded establishments.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
[System.Serializable]
public class DefiPelradex
{
    /// <summary>
    /// -1 marks a challenge that has no database id yet.
    /// </summary>
    public int ID = -1;
    public string nom = "";
    public string messageVignette = "";
    public string nomOrganisteur = "";
    public DateFiltre dateApparition;
    public DateFiltre dateDebut;
    public DateFiltre dateFin;
    public string nomTableBDD = "";
    /// <summary>
    /// -1 means the challenge is not tied to a grouping; estCompatibleAvecMonStatus treats that
    /// case separately.
    /// </summary>
    public int idGroupe = -1;
    public int idEtablissement = -1;
    public int idUtilisateur = -1;
    public List<int> listIdAnimation = new List<int>();
    public List<ParticipantDefi> listParticipant = new List<ParticipantDefi>();
    public bool enCoursDedition = true;
    public bool actif = true;
    public bool termine = false;
    public string titreParrainage = "";
    public string messageParrainage = "";
    public string textBoutonParrainage = "";
    /// <summary>
    /// A grouping challenge applies only to the current grouping, and a challenge with idGroupe -1
    /// applies everywhere. Any other grouping id returns false.
    /// </summary>
    public bool estCompatibleAvecMonStatus()
    {
        if (this.idGroupe != -1&&Groupement.groupementActuel!=null && Groupement.groupementActuel.ID == this.idGroupe)
        {
            // A grouping admin sees the challenge whatever its state, including while it is still
            // being edited.
            if (AG_AccueilAdminGroupement.adminGroupementEnCours)
            {
                return true;
            }
            else if (this.actif && !this.enCoursDedition && !DateFiltre.date1StrictementPlusAncienne(DateFiltre.dateAujourdhui, this.dateApparition))
            {
                for (int i = 0; i < this.listParticipant.Count; i++)
                {
                    if (this.listParticipant[i].idEtablissement == Etablissement.etablissementActuel.ID)
                    {
                        return true;
                    }
                }
            }
        }else if (this.idGroupe == -1)
        {
            // Moderation mode sees every challenge that has no grouping, with no further checks.
            if (InfoGeneral.enModeration)
            {
                return true;
            }
            else if (this.actif && !this.enCoursDedition && !DateFiltre.date1StrictementPlusAncienne(DateFiltre.dateAujourdhui, this.dateApparition))
            {
                for (int i = 0; i < this.listParticipant.Count; i++)
                {
                    if (this.listParticipant[i].idEtablissement == Etablissement.etablissementActuel.ID)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// These paths start with a slash because they are concatenated directly onto
    /// InfoGeneral.repertoireLauncher.
    /// </summary>
    public const string repertoireDefi = "/repertoireDefi";
    public const string repertoireUtilisationDefi = "/repertoireDefi/utilisations";
    public const string fichierDefiHorsLigne = "/repertoireDefi/defiHorsLigne.txt";
    public const string repertoireLocalPJ = "/repertoireDefi/ensemblePJ";

    /// <summary>
    /// Finds the first participant with the usage's establishment, then looks for an entry with the
    /// same animation. An existing entry is replaced only if the new usage has strictly more
    /// contents actually played: 3 played then 5 replaces it, 3 then 3 keeps the old one. If there
    /// is no entry for that animation, the usage is appended. If no participant matches, nothing
    /// changes.
    /// </summary>
    public void updateParticipation(UtilisationAnimation inUtilisation)
    {
        bool estPresent = false;
        for (int i = 0; i < this.listParticipant.Count; i++)
        {
            if (this.listParticipant[i].idEtablissement == inUtilisation.idEtablissement)
            {
                estPresent = false;
                for (int j = 0; j < this.listParticipant[i].listParticipation.Count; j++)
                {
                    // Null entries in the participation list are skipped rather than compared.
                    if (this.listParticipant[i].listParticipation[j]!=null&&this.listParticipant[i].listParticipation[j].idAnimation == inUtilisation.idAnimation)
                    {
                        if(this.listParticipant[i].listParticipation[j].recupListContenusReellementJouee().Count < inUtilisation.recupListContenusReellementJouee().Count)
                        {
                            this.listParticipant[i].listParticipation[j] = inUtilisation;
                        }
                        estPresent = true;
                        break;
                    }
                }
                if (!estPresent)
                {
                    this.listParticipant[i].listParticipation.Add(inUtilisation);
                    return;
                }
                else
                {
                    break;
                }
            }
        }
    }
    public void updateToutLesScoresParticipant()
    {
        for(int i = 0; i < this.listParticipant.Count; i++)
        {
            this.listParticipant[i].calculScoreParticipant();
            // The display name is refreshed from the preloaded establishment list on each
            // recompute.
            this.listParticipant[i].nomParticipant = Etablissement.recupEtablissementPrecharge(this.listParticipant[i].idEtablissement).raisonSocial;
        }
    }
    public static List<DefiPelradex> listPreCharge = new List<DefiPelradex>();
    public static DefiPelradex defiEnCours = null;
    /// <summary>
    /// Returns null when no entry is compatible. The first compatible entry is kept unless a later
    /// one is preferred, so ties go to the earlier list position.
    /// </summary>
    public static DefiPelradex recuperationDuDefiEnCours(List<DefiPelradex> inListDefi)
    {
        DefiPelradex newDefiTemp = null;
        for (int i = 0; i < inListDefi.Count; i++)
        {
            if (inListDefi[i]!=null&&inListDefi[i].estCompatibleAvecMonStatus())
            {
                if (newDefiTemp == null || verifiDefi1plusActuel(inListDefi[i], newDefiTemp))
                {
                    newDefiTemp = inListDefi[i];

                }                
            }
        }
        return newDefiTemp;
    }
    /// <summary>
    /// Returns true only when inDefi1 appeared strictly before inDefi2, as
    /// DateFiltre.date1StrictementPlusAncienne judges it, and today is strictly before inDefi1's
    /// end date. Both conditions must hold.
    /// </summary>
    static bool verifiDefi1plusActuel(DefiPelradex inDefi1,DefiPelradex inDefi2)
    {
        if (DateFiltre.date1StrictementPlusAncienne(inDefi1.dateApparition, inDefi2.dateApparition)&& DateFiltre.date1StrictementPlusAncienne(DateFiltre.dateAujourdhui,inDefi1.dateFin))
        {
            return true;
        }
        return false;
    }
    public static void creationDossierDefiSiExistePas()
    {
        // The parent folder is created before its two subfolders.
        saveOnDisk.creerDossierSiExistePas(InfoGeneral.repertoireLauncher + repertoireDefi);
        saveOnDisk.creerDossierSiExistePas(InfoGeneral.repertoireLauncher + repertoireUtilisationDefi);
        saveOnDisk.creerDossierSiExistePas(InfoGeneral.repertoireLauncher + repertoireLocalPJ);
    }
}
