/*
 * First step of the form editor, working on the shared InfoEF.formulaireEnEdition. Start copies
 * the form's ID, name, description and score flag into the UI. It then makes sure the graphic
 * versions are loaded and builds the version dropdown, with a "no default" entry in slot 0
 * followed by one entry per version. Moving to the next step validates the inputs and writes them
 * back into the form before Ef_Etape2 loads, so later steps see the edited values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ef_Etape1 : MonoBehaviour
{
    public Text affichageIdFormulaire;
    public InputField saisiNomModule;
    public InputField saisiDescription;

    public Toggle choixAvecScore;

    public Dropdown choixVersionGraphique;

    private LectureListBDD lectureListBDD;

    private void Awake(){
        lectureListBDD = gameObject.AddComponent<LectureListBDD>();
    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(afficheFormulaireAreediter());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void clicRetour(){
        SceneControllerLauncher.loadByName("AccueilAdmin");
    }

    /// <summary>
    /// Ef_Etape2 only loads when validation passed and the form has been updated.
    /// </summary>
    public void clicPasserEtapeSuivante(){
        if(champRempliOK()){
            FonctionDebug.Log("nom : "+InfoEF.formulaireEnEdition.nomModule+"\ndescription : "+InfoEF.formulaireEnEdition.description);
            SceneControllerLauncher.loadByName("Ef_Etape2");
        }
    }

    /// <summary>
    /// Nothing is written into the form unless both the name and the description are non-empty as
    /// read by obtenirSaisiText. The stored values are the raw .text of the fields.
    /// </summary>
    private bool champRempliOK(){
        if(FonctionGeneral.obtenirSaisiText(saisiNomModule) == ""){
            FonctionDebug.Log("ERREUR: Veillez saisir un nom de module");
            return false;
        }
        if(FonctionGeneral.obtenirSaisiText(saisiDescription) == ""){
            FonctionDebug.Log("ERREUR: Veillez saisir une description");
            return false;
        }
        InfoEF.formulaireEnEdition.nomModule = saisiNomModule.text;
        InfoEF.formulaireEnEdition.description = saisiDescription.text;
        InfoEF.formulaireEnEdition.avecScore = choixAvecScore.isOn;

        // The dropdown index is one ahead of the list index because slot 0 is the "no default"
        // entry. For example, value 3 stores listPreCharge[2].ID, and value 0 stores -1.
        if(choixVersionGraphique.value == 0){
            InfoEF.formulaireEnEdition.idNouvelleVersionGraphique = -1;
        }else{
            InfoEF.formulaireEnEdition.idNouvelleVersionGraphique = VersionGraphique.listPreCharge[choixVersionGraphique.value-1].ID;
        }
        
        
        return true;
    }

    private IEnumerator afficheFormulaireAreediter(){
        affichageIdFormulaire.text = InfoEF.formulaireEnEdition.ID.ToString();
        saisiNomModule.text = InfoEF.formulaireEnEdition.nomModule;
        saisiDescription.text = InfoEF.formulaireEnEdition.description;
        choixAvecScore.isOn = InfoEF.formulaireEnEdition.avecScore;

        // Must finish before the options are built, since the loop below reads
        // VersionGraphique.listPreCharge.
        yield return StartCoroutine(chargementDesVersionsGraphiques());

        choixVersionGraphique.ClearOptions();
        
        Dropdown.OptionData premiereOption = new Dropdown.OptionData();
        premiereOption.text = "Pas de version par défaut";
        choixVersionGraphique.options.Add(premiereOption);
        // Stays 0, which selects "no default", when no version ID matches the form's
        // idNouvelleVersionGraphique, for example when that ID is -1.
        int pointerVersionGraphiqueActuelle = 0;
        for(int i =0; i<VersionGraphique.listPreCharge.Count ; i++){
            Dropdown.OptionData tempOption = new Dropdown.OptionData();
            tempOption.text = VersionGraphique.listPreCharge[i].ID.ToString()+"-"+VersionGraphique.listPreCharge[i].nom;
            choixVersionGraphique.options.Add(tempOption);
            if(InfoEF.formulaireEnEdition.idNouvelleVersionGraphique == VersionGraphique.listPreCharge[i].ID){
                pointerVersionGraphiqueActuelle = i+1;
            }
        }
        // The value is set to 1, then 0, a frame apart, before the real index. This makes the
        // selection change at least once after the options were replaced, so the dropdown's
        // caption is refreshed even when the final index is 0.
        yield return null;
        choixVersionGraphique.value = 1;
        yield return null;
        choixVersionGraphique.value = 0;
        yield return null;
        FonctionDebug.Log("pointe version graphique : "+pointerVersionGraphiqueActuelle.ToString());
        choixVersionGraphique.value = pointerVersionGraphiqueActuelle;
    }

    /*
    *   chargement des versions graphiques
    */
    private IEnumerator chargementDesVersionsGraphiques(){
        // The list is static and acts as a cache: the database is only queried while it is empty.
        // A read that returns nothing leaves it empty, and the next visit tries again.
        if(VersionGraphique.listPreCharge.Count == 0){
            VersionGraphique.listPreCharge.Clear();
            LectureBDD localLectureBDD = gameObject.AddComponent<LectureBDD>();
            yield return StartCoroutine(localLectureBDD.lancerLecture("nouvelle_version_graphique",false,""));
            VersionGraphique.listPreCharge = FonctionGeneral.recupListObjetApartirJson<VersionGraphique>(localLectureBDD.recupTableauJson());
        }
        FonctionDebug.Log(VersionGraphique.listPreCharge.Count.ToString()+" versions graphiques trouvees");
    }

    

    
}
