/*
 * Loads all usage records into shared static lists that other code reads afterwards. It reads the
 * current table first, then one archive table per year from the first archive year up to the
 * current year, then the older grouped records in blocks of 200. IDs already seen are skipped, so
 * a record found both in the table and in an archive is kept once. Unless -1 is given, the lists
 * are then narrowed to one establishment, and the loaded flag is set only when the run reaches its
 * end. The static helpers remap culture G usages, merge old and recent records over a date range,
 * or sort recent records by date.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/**
*       LectureToutesUtilisations
*   Lit les utilisations (table utilisations, et celles que l'archivage a deplacees dans archive-utilisation-AAAA)
*   et les anciennes utilisations archivees (list_utilisations_anciennes) et les donne par etablissement, chacune une fois
*/

public class LectureToutesUtilisations : MonoBehaviour
{
    public static List<UtilisationAnimation> listToutesUtilisations = new List<UtilisationAnimation>();
    public static List<ListAncienneUtilisation> listToutesAnciennesUtilisations = new List<ListAncienneUtilisation>();
    public static List<AnimationAutomate> listAnimationCultureG = new List<AnimationAutomate>();
    /// <summary>
    /// False during a load and after any early exit, so toutesUtilisationsDejaChargees tells
    /// callers whether the static lists are complete.
    /// </summary>
    private static bool utilisationsChargees = false;

    // idAnimation d'une utilisation culture G (idUtilisateur -4) selon le formulaire de l'animation jouee
    private static readonly Dictionary<int, int> idCultureGVsIdFormulaire = new Dictionary<int, int>
    {
        { FormulaireJeu.ID_FORMULAIRE_MELO_MOTS, -20 },
        { FormulaireJeu.ID_FORMULAIRE_QUIZZ_EQUIPE_PELRADEX, -21 },
        { FormulaireJeu.ID_FORMULAIRE_BOITE_A_MUSIQUE, -22 },
        { FormulaireJeu.ID_FORMULAIRE_MOTS_CROISES_PELRADEX, -23 },
        { FormulaireJeu.ID_FORMULAIRE_INDICE, -24 },
        { FormulaireJeu.ID_FORMULAIRE_DEVINEZ_LES_PAROLES, -25 },
    };

    void Start()
    {

    }

    void Update()
    {

    }

    public static bool toutesUtilisationsDejaChargees()
    {
        return utilisationsChargees;
    }

    /**
    *       lancerLectureToutesUtilisations(DialogueModaleLauncher, PopupChargement, int)
    *   lit les utilisations de l'etablissement inIdEtablissement, de tous avec -1
    */
    public IEnumerator lancerLectureToutesUtilisations(DialogueModaleLauncher inDialog, PopupChargement inPopup, int inIdEtablissement)
    {
        // Cleared before any read, so a failed load does not leave records from an earlier run in
        // the lists.
        utilisationsChargees = false;
        listToutesUtilisations.Clear();
        listToutesAnciennesUtilisations.Clear();

        inPopup.Open("Chargement des utilisations");
        LectureBDD lecture = gameObject.AddComponent<LectureBDD>();
        yield return StartCoroutine(lecture.lancerLecture("utilisations", false, ""));
        // Either an empty reply or a failed JSON conversion stops the load, and the flag stays
        // false.
        if (lecture.retourPhp == "" || !FonctionGeneral.tentativeEnregistrementJSONDansList<UtilisationAnimation>("Utilisations", lecture.recupTableauJson(), listToutesUtilisations, inDialog, inPopup))
        {
            listToutesUtilisations.Clear();
            yield break;
        }
        // l'archivage (OM_ArchivageUtilisations) deplace des utilisations depuis 2024; une archivee non supprimee reste une fois
        HashSet<int> idUtilisations = new HashSet<int>(listToutesUtilisations.Where(u => u != null).Select(u => u.ID));
        // One archive read per year up to today's year from DateFiltre. A failed archive read
        // yields an empty array and does not stop the load.
        for (int annee = 2024; annee <= DateFiltre.dateAujourdhui.annee; annee++)
        {
            yield return StartCoroutine(lecture.lancerLecture("archive-utilisation-" + annee, false, ""));
            // HashSet.Add returns false for an ID already present, so the Where keeps only IDs not
            // seen in the main table or in an earlier archive year. For example, ID 57 found in
            // the table and again in an archive is kept once, from the table.
            listToutesUtilisations.AddRange(FonctionGeneral.recupListObjetApartirJson<UtilisationAnimation>(lecture.recupTableauJson()).Where(u => u != null && idUtilisations.Add(u.ID)));
        }

        inPopup.Open("Chargement des anciennes utilisations");
        LectureGrosseTableBDD lectureGrosse = gameObject.AddComponent<LectureGrosseTableBDD>();
        // Reads in blocks of 200 rows; if a block fails, the block reader empties
        // listToutesAnciennesUtilisations itself.
        yield return StartCoroutine(lectureGrosse.recupListObjetJSONDansGrosseTableBDD<ListAncienneUtilisation>("list_utilisations_anciennes", listToutesAnciennesUtilisations, 200, "Anciennes utilisations", inPopup));
        // retourPhp holds only the reply to the last block, so "" here means that block's post
        // failed, and the load ends without setting the flag.
        if (lectureGrosse.retourPhp == "")
        {
            yield break;
        }

        // With -1, every establishment is kept. Otherwise null entries and other establishments'
        // records are removed from both lists.
        if (inIdEtablissement != -1)
        {
            listToutesUtilisations.RemoveAll(u => u == null || u.idEtablissement != inIdEtablissement);
            listToutesAnciennesUtilisations.RemoveAll(l => l == null || l.idEtablissement != inIdEtablissement);
        }
        utilisationsChargees = true;
    }

    /// <summary>
    /// Donne aux utilisations culture G (idUtilisateur -4) d'une animation de inListAnimationCultureG
    /// l'id culture G de son formulaire (-20 a -25).
    /// </summary>
    public static void updateUtilisationAnimationAvecAnimationCultureG(List<AnimationAutomate> inListAnimationCultureG)
    {
        for (int i = 0; i < listToutesUtilisations.Count; i++)
        {
            UtilisationAnimation utilisation = listToutesUtilisations[i];
            // The record's idAnimation is looked up in the given culture G list and replaced by
            // the mapped id only when that animation's form is a key of idCultureGVsIdFormulaire.
            // Records whose animation or form is not found keep their idAnimation.
            if (utilisation != null && utilisation.idUtilisateur == -4)
            {
                AnimationAutomate animation = inListAnimationCultureG.Find(a => a != null && a.ID == utilisation.idAnimation);
                int idCultureG;
                if (animation != null && idCultureGVsIdFormulaire.TryGetValue(animation.idFormulaire, out idCultureG))
                {
                    utilisation.idAnimation = idCultureG;
                }
            }
        }
    }

    /// <summary>
    /// Les utilisations de l'etablissement datees de inDateDebut a inDateFin inclus : les archivees
    /// puis les nouvelles; null si l'etablissement n'en a aucune.
    /// </summary>
    public static ListAncienneUtilisation recupListAncienneUtilisationVsIdEtablissement(int inIdEtablissement, DateFiltre inDateDebut, DateFiltre inDateFin)
    {
        // Archived entries come first, then each recent record converted with new
        // AncienneUtilisation, so the result follows that order, not date order.
        List<AncienneUtilisation> listUtilisation = new List<AncienneUtilisation>();
        ListAncienneUtilisation archive = ListAncienneUtilisation.recupListAncienneUtilisationVsIdEtablissement(inIdEtablissement, listToutesAnciennesUtilisations);
        if (archive != null)
        {
            listUtilisation.AddRange(archive.listAncienneUtilisationAnimation);
        }
        for (int i = 0; i < listToutesUtilisations.Count; i++)
        {
            if (listToutesUtilisations[i] != null && listToutesUtilisations[i].idEtablissement == inIdEtablissement)
            {
                listUtilisation.Add(new AncienneUtilisation(listToutesUtilisations[i]));
            }
        }
        // Null only for an establishment with neither an archive nor recent records. One that has
        // records but none in the period gets an empty list instead.
        if (archive == null && listUtilisation.Count == 0)
        {
            return null;
        }

        ListAncienneUtilisation listDansPeriode = new ListAncienneUtilisation();
        listDansPeriode.idEtablissement = inIdEtablissement;
        for (int i = 0; i < listUtilisation.Count; i++)
        {
            // Kept unless it is strictly before inDateDebut or strictly after inDateFin, using two
            // calls to date1StrictementPlusAncienne with the arguments swapped.
            if (listUtilisation[i] != null && !DateFiltre.date1StrictementPlusAncienne(listUtilisation[i].dateAnimation, inDateDebut) && !DateFiltre.date1StrictementPlusAncienne(inDateFin, listUtilisation[i].dateAnimation))
            {
                listDansPeriode.listAncienneUtilisationAnimation.Add(listUtilisation[i]);
            }
        }
        return listDansPeriode;
    }

    /// <summary>
    /// Les utilisations (detaillees) de l'etablissement, de la plus recente a la plus ancienne.
    /// </summary>
    public static List<UtilisationAnimation> recupToutesDerniereUtilisation(int inIdEtablissement)
    {
        // The sort key is year*10000 + month*100 + day, so day 15 of month 3 adds 315 to the year
        // times 10000 and keys order like dates. OrderByDescending is stable, so records of the
        // same day keep their list order.
        return listToutesUtilisations.Where(u => u != null && u.idEtablissement == inIdEtablissement)
            .OrderByDescending(u => u.dateAnimation.annee * 10000 + u.dateAnimation.mois * 100 + u.dateAnimation.jour).ToList();
    }
}
