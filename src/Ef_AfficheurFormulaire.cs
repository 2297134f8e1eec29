/*
 * One row in the list of saved game forms. majFormulaire shows a FormulaireJeu's fields in the
 * labels and keeps the form and the dialog launcher for later clicks. The edit button asks whether
 * to modify or duplicate. Both answers put clones of the kept form into InfoEF.formulaireEnEdition
 * and InfoEF.formulaireBase, then open Ef_Etape1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Ef_AfficheurFormulaire : MonoBehaviour
{
    public Text nom;
    public Text temps;
    public Text difficulte;
    public Text isPublic;
    public Text actif;

    private FormulaireJeu formulaire;
    private DialogueModaleLauncher dialog;

    void Awake(){
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Must run before clicEditerLeFormulaire, because the click handler and both choices read
    /// dialog and formulaire as they were stored here.
    /// </summary>
    public void majFormulaire(FormulaireJeu inFormulaire, DialogueModaleLauncher inDialog){
        dialog = inDialog;
        formulaire = inFormulaire;
        nom.text = inFormulaire.afficherNomFormulaire();
        temps.text = inFormulaire.tempsDefaut.ToString();
        difficulte.text = inFormulaire.difficulteDefaut.ToString();
        isPublic.text = inFormulaire.formulairePublic.ToString();
        actif.text = inFormulaire.actif.ToString();
    }

    public void clicEditerLeFormulaire(){
        dialog.Open("Voulez vous modifier ou dupliquer le formulaire ?",()=>{modifierFormulaire();},"Modifier",()=>{dupliquerFormulaire();},"Dupliquer");
        
    }


    private void modifierFormulaire(){
        InfoEF.formulaireEnEdition = FonctionGeneral.Clone<FormulaireJeu>(formulaire);
        InfoEF.formulaireBase = FonctionGeneral.Clone<FormulaireJeu>(formulaire);
        SceneControllerLauncher.loadByName("Ef_Etape1");
    }

    private void dupliquerFormulaire(){
        InfoEF.formulaireEnEdition = FonctionGeneral.Clone<FormulaireJeu>(formulaire);
        InfoEF.formulaireBase = FonctionGeneral.Clone<FormulaireJeu>(formulaire);
        // Duplicating differs from modifying only here: both clones get ID -1 in place of the
        // source form's ID, and Ef_Etape1 then shows -1 as the form number.
        InfoEF.formulaireEnEdition.ID = -1;
        InfoEF.formulaireBase.ID = -1;
        SceneControllerLauncher.loadByName("Ef_Etape1");
    }
}
