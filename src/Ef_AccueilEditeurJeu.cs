using UnityEngine;

public class Ef_AccueilEditeurJeu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Both the edited form and its base copy are reset before leaving, so nothing from an earlier
    /// editing session reaches the next scene.
    /// </summary>
    public void editerNouveauModule(){
        initAvantEditionModule();
        SceneControllerLauncher.loadByName("Ef_Etape1");
    }

    /// <summary>
    /// The reset still runs here, and the form picked on the selection scene then replaces both
    /// values.
    /// </summary>
    public void editerAncienModule(){
        initAvantEditionModule();
        SceneControllerLauncher.loadByName("Ef_ChoixFormulaire");
    }

    void initAvantEditionModule(){
        InfoEF.formulaireEnEdition = new FormulaireJeu();
        InfoEF.formulaireBase = new FormulaireJeu();
    }
}
