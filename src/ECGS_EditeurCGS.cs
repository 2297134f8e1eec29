/*
 * Edits one terms-of-service record held in the static cgsEnCoursEdition, which must be set before
 * this scene starts. On start, the header fields are filled from that record, and one mini-page
 * viewer is added for each stored page. Saving first checks that the version is a number. It then
 * copies the fields and the non-empty page texts back into the record and writes the record's JSON
 * through a database component. A success reply returns to the choice scene; any other reply
 * offers a retry. The static viewer list is shared with the viewers and is rebuilt on each init.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ECGS_EditeurCGS : MonoBehaviour
{
    public Text affichID;
    public InputField affichNom;
    public InputField affichVersion;
    public InputField affichLienPDF;
    public Toggle checkActif;
    //page
    public static List<ECGS_AfficheurMiniPage> listAfficheurMiniPage = new List<ECGS_AfficheurMiniPage>();
    public GameObject afficheurMiniPage;
    public GameObject supportAfficheurMiniPage;
    public PopupChargement popupChargement;
    public DialogueModaleLauncher dialog;
    //data
    public static CGS cgsEnCoursEdition;

    private void Awake()
    {
        // The template stays hidden so that only its clones appear; afficherPage clones it once
        // per page.
        afficheurMiniPage.SetActive(false);
    }
    void Start()
    {
        init();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void init()
    {
        affichID.text = cgsEnCoursEdition.ID.ToString();
        affichNom.text = cgsEnCoursEdition.nom;
        affichVersion.text = cgsEnCoursEdition.version.ToString();
        affichLienPDF.text = cgsEnCoursEdition.lienPDF;
        checkActif.isOn = cgsEnCoursEdition.actif;

        // The list is static, so entries left from an earlier visit are dropped here before the
        // pages are rebuilt in stored order.
        listAfficheurMiniPage.Clear();
        for (int i = 0; i < cgsEnCoursEdition.listPages.Count; i ++)
        {
            afficherPage(cgsEnCoursEdition.listPages[i]);
        }
    }

    public void clicAjouterUneNouvellePage()
    {
        // An empty page is added, then the newest viewer, which is always the last in the list, is
        // put straight into edit mode.
        afficherPage("");
        listAfficheurMiniPage[listAfficheurMiniPage.Count - 1].clicEdit();
    }

    public void afficherPage(string inTextePage)
    {
        GameObject tempAffichPageGo = Instantiate(afficheurMiniPage, supportAfficheurMiniPage.transform);
        tempAffichPageGo.SetActive(true);
        listAfficheurMiniPage.Add(tempAffichPageGo.GetComponent<ECGS_AfficheurMiniPage>());
        // The number passed is the list count after the add, so numbering starts at 1: the third
        // page added gets 3.
        listAfficheurMiniPage[listAfficheurMiniPage.Count-1].init(inTextePage, listAfficheurMiniPage.Count);
    }

    /////////////////////////////////// ENREGISTRER /////////////////////////

    private void recuperationModification()
    {
        cgsEnCoursEdition.nom = affichNom.text;
        // The version field is checked as a number before this is called.
        cgsEnCoursEdition.version = int.Parse(affichVersion.text);
        cgsEnCoursEdition.lienPDF = affichLienPDF.text;
        cgsEnCoursEdition.actif = checkActif.isOn;
        // Pages are rebuilt from the viewers in display order; null viewers and empty texts are
        // skipped, so emptying a page's text removes that page on save.
        cgsEnCoursEdition.listPages.Clear();
        for (int i = 0; i < listAfficheurMiniPage.Count; i++)
        {
            if(listAfficheurMiniPage[i] != null && listAfficheurMiniPage[i].textePageChoisi != "")
            {
                cgsEnCoursEdition.listPages.Add(listAfficheurMiniPage[i].textePageChoisi);
            }
        }
    }

    public void clicEnregistrerModification()
    {
        // Runs before recuperationModification, whose int.Parse would throw on input such as "1.2"
        // or an empty field.
        if (!int.TryParse(affichVersion.text, out _))
        {
            dialog.Open("La version doit être un nombre.", delegate { ; });
            return;
        }
        recuperationModification();
        StartCoroutine(enregistrementCGS());
    }

    IEnumerator enregistrementCGS()
    {
        // Each attempt adds a new writer component; on failure it is destroyed before a retry adds
        // another.
        AjouterCaseBDD ajoutCaseBdd = gameObject.AddComponent<AjouterCaseBDD>();
        yield return null;
        // Sends the table name, the record ID, the record as JSON, its version, its active flag
        // and its page count, with the last flag and number passed as given.
        yield return StartCoroutine(ajoutCaseBdd.ecrireDansBDD("cgs_pelradex", cgsEnCoursEdition.ID, JsonUtility.ToJson(cgsEnCoursEdition), cgsEnCoursEdition.version, cgsEnCoursEdition.actif, true, cgsEnCoursEdition.listPages.Count, 0));
        // Either reply text counts as success, one for an add and one for an update; any other
        // reply closes the loading popup and offers to retry or abandon.
        if (ajoutCaseBdd.recupRetourPhp() == "Ajout reussi" || ajoutCaseBdd.recupRetourPhp() == "MAJ reussi!")
        {
            SceneControllerLauncher.loadByName("CGS_ChoixCGS");
        }
        else
        {
            popupChargement.ClosePanel();
            Destroy(ajoutCaseBdd);
            // A retry reruns only the write with the record as already copied; the form fields are
            // not read again.
            dialog.Open("Echec de l'enregistrement du défi...", delegate { StartCoroutine(enregistrementCGS()); }, "Réessayer",delegate { ; }, "Abandonner");
        }
    }

    /// <summary>
    /// touche
    /// </summary>
    
    public void clicRetour()
    {
        SceneControllerLauncher.loadByName("CGS_ChoixCGS");
    }

}
