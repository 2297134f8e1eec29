/*
 * Shows one selectable game form in the choice list and, when it is clicked, starts creating a new
 * animation from it. init fills in the title, icon and lock. clicSurFormulaire treats the lock's
 * visibility as the accessibility flag and stores the form in the shared InfoPCA state.
 * creationAnimation then builds the new AnimationAutomate from that form's defaults and hands off
 * to a PCA_InitPostCreationAnimation coroutine.
 */
using UnityEngine;
using UnityEngine.UI;

public class PCA_AfficheurFormulaireChoixModule : MonoBehaviour
{
    public Image imageModule;
    public Text titreFormulaire;
    public GameObject verrou;
    private FormulaireJeu localFormulaire;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void init(FormulaireJeu inFormulaire, bool inAccessible)
    {
        titreFormulaire.text = inFormulaire.afficherNomFormulaire();
        localFormulaire = inFormulaire;

        // The icon comes from the preloaded module matching the form ID; with no module or an
        // empty icon name, the sprite is left as it was.
        ModuleJeu localModule = ModuleJeu.recupModulePrechargeVsIdFormulaire(inFormulaire.ID);
        if (localModule != null && localModule.lienIcone != "")
        {
            imageModule.sprite = PieceJointeLocal.recupImageAvecNom(localModule.lienIcone);
        }

        // Hides the image whenever no sprite ended up set, so an empty frame is not shown.
        if (imageModule.sprite == null)
        {
            imageModule.gameObject.SetActive(false);
        }

        // Shown when the form is not accessible; clicSurFormulaire later reads this same object
        // instead of keeping a separate flag.
        verrou.SetActive(!inAccessible);
    }

    public void clicSurFormulaire()
    {
        if (!verrou.activeSelf)
        {
            // Must be set before creationAnimation, which reads every default from
            // InfoPCA.formulaireChoisi.
            InfoPCA.formulaireChoisi = localFormulaire;

            creationAnimation();
        }
    }

    void creationAnimation()
    {
        InfoPCA.animationEnCoursDeCreation = new AnimationAutomate();

        InfoPCA.animationEnCoursDeCreation.nom = InfoPCA.formulaireChoisi.nomJeuDefaut;
        InfoPCA.animationEnCoursDeCreation.idEditeur = Utilisateur.utilisateurActuel.ID;

        // The group ID is -1 unless a current group exists and has exclusiviteContenus set.
        if (Groupement.groupementActuel != null && Groupement.groupementActuel.exclusiviteContenus)
        {
            InfoPCA.animationEnCoursDeCreation.idGroupement = Groupement.groupementActuel.ID;
        }
        else
        {
            InfoPCA.animationEnCoursDeCreation.idGroupement = -1;
        }

        InfoPCA.animationEnCoursDeCreation.idFormulaire = InfoPCA.formulaireChoisi.ID;
        // Min and max duration both start at the form's default time.
        InfoPCA.animationEnCoursDeCreation.dureeMin = InfoPCA.formulaireChoisi.tempsDefaut;
        InfoPCA.animationEnCoursDeCreation.dureeMax = InfoPCA.formulaireChoisi.tempsDefaut;
        InfoPCA.animationEnCoursDeCreation.difficulte = InfoPCA.formulaireChoisi.difficulteDefaut;

        // The coroutine runs on this component, so it continues only while this GameObject stays
        // active.
        PCA_InitPostCreationAnimation localInitPostCreationAnimation = gameObject.AddComponent<PCA_InitPostCreationAnimation>();
        StartCoroutine(localInitPostCreationAnimation.recupDonnesFormulaireAdataptionAutomate(dialog, popupChargement));
    }
}
