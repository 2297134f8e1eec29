/*
 * Runs a rating and comment editor for an animation. It loads the current user's saved comments
 * from the server, picks the one for the animation, shows it in the editor, checks the input and
 * sends it back. There are three ways in: init opens the editor directly, Start offers it after
 * the user leaves a game, and proposerDeMettreNoteSurSuppressionJeu offers it after a deletion.
 * The fields localNoteCommentaire and localAnimation carry state between the coroutines, so
 * loading must finish before display, and display before sending. After a save, the average rating
 * may be updated and the technical sheet is reopened to show the result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EditeurCommentaireNote : MonoBehaviour
{
    /// <summary>
    /// Root of the editor UI. It is hidden in Awake and shown only once
    /// affichageCommentaireAnimation has resolved an animation.
    /// </summary>
    public GameObject ensembleVisible;
    public Text nomJeu;
    public InputField entreeCommentaire;
    /// <summary>
    /// Star widget; it receives this editor and the comment in init, and its noteChoisie and
    /// noteInitial are read when the user presses send.
    /// </summary>
    public Note note;

    /// <summary>
    /// Comment being edited; every load replaces it, and a successful send stores the ID returned
    /// by the server in it.
    /// </summary>
    public NoteCommentaire localNoteCommentaire;

    /// <summary>
    /// Animation the editor is showing; for a random general-culture animation this is the
    /// catalogue entry it points to, not the one passed in.
    /// </summary>
    private AnimationAutomate localAnimation;

    /// <summary>
    /// Server access components are added to this GameObject on first use and reused afterwards.
    /// </summary>
    LectureListCommentaireVsListIdUserBDD lectureListCommentaireVsListIdUser;
    AjoutModifierCommentaireNoteBDD ajoutModifCommentaireBDD;

    ModifierNoteAnimationBDD modifierNoteAnimation;

    public Ca_AfficheurDetailAnimation afficheurFicheTechnique;
    public PopupChargement popupChargement;

    public DialogueModaleLauncher dialog;

    void Awake()
    {
        // Hidden before any Start runs so nothing is visible until a comment has been loaded and
        // displayed.
        ensembleVisible.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        // The offer after a game needs server reads, so it is not made in an offline session.
        if (!InfoMC.sessionHorsLigne)
        {
            StartCoroutine(proposerDeMettreNoteSiSortieDeJeu());
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator proposerDeMettreNoteSiSortieDeJeu()
    {
        // Jukebox navigation gets no offer after leaving a game.
        if (!ModeApplication.isNavigation(ModeNavigationApplication.jukebox))
        {
            //Attendre affichage fiche technique fini avant affichage popup
            yield return null;
            if (afficheurFicheTechnique != null)
            {
                // Waits only while a catalogue script exists and reports it has not finished; with
                // no sheet or no script, it goes straight on.
                while (afficheurFicheTechnique.scriptCatalogueEnLigne != null && afficheurFicheTechnique.scriptCatalogueEnLigne.affichageTermine == false)
                {
                    yield return null;
                }
            }

            //Commentaire apres deroulemnt animation
            if (ChargementEnJeu.utilisationAnimation != null)
            {
                // This local hides the field of the same name, so the field is only set later if
                // the user accepts and affichageCommentaireAnimation runs.
                AnimationAutomate localAnimation = AnimationAutomate.recupAnimationAutomatePrecharge(ChargementEnJeu.utilisationAnimation.idAnimation);
                if (localAnimation != null)
                {
                    // On WebGL any play qualifies; elsewhere the progress must be strictly above
                    // 30, so 31 percent prompts and 30 does not.
                    if (PlateformeUtilise.isWebGL() || ChargementEnJeu.utilisationAnimation.recupProgressionPourcentageInteger(localAnimation) > 30)
                    {
                        FonctionDebug.Log("Progression superieur a 30% !!!");
                        // Waits for the load so the ID check below reflects what the server holds
                        // for this user and animation.
                        yield return StartCoroutine(chargementDuCommentaireExistant(localAnimation));
                        // ID -1 means no saved comment was found, so the user is asked; an
                        // existing comment is not offered again.
                        if (localNoteCommentaire.ID == -1)
                        {
                            dialog.Open("Vous venez de jouer à l'animation " + localAnimation.nom + ". Voulez-vous mettre une note ou un commentaire à cette animation ?", () =>
                            {
                                StartCoroutine(affichageCommentaireAnimation(localAnimation, new NoteCommentaire()));        
                            }, "Oui", () =>
                            {
                                //Ne rien faire
                            }, "Non");
                        }
                        else
                        {
                            FonctionDebug.Log("commentaire deja present...");
                        }
                    }
                }
                // Cleared whether or not a prompt was shown, so the same finished game does not
                // trigger the offer a second time.
                ChargementEnJeu.utilisationAnimation = null;
            }
        }
    }

    /// <summary>
    /// Same flow as the offer after a game, without the progress threshold; it must be started with
    /// StartCoroutine by the caller.
    /// </summary>
    public IEnumerator proposerDeMettreNoteSurSuppressionJeu(AnimationAutomate inAnimation)
    {
        yield return null;
        FonctionDebug.Log("commentaire apres suppression !!!");
        if (inAnimation != null)
        {
            yield return StartCoroutine(chargementDuCommentaireExistant(inAnimation));
            if (localNoteCommentaire.ID == -1)
            {
                dialog.Open("Vous venez de supprimer l'animation " + inAnimation.nom + ". Voulez-vous mettre une note ou un commentaire à cette animation ?", () =>
                    {
                        StartCoroutine(affichageCommentaireAnimation(inAnimation, new NoteCommentaire()));
                    }, "Oui", () =>
                    {
                        //Ne rien faire
                    }, "Non");
            }
            else
            {
                FonctionDebug.Log("commentaire deja present...");
            }
        }
        else
        {
            FonctionDebug.Log("animation pas valide pour commentaire...");
        }
    }

    /// <summary>
    /// In animation navigation the user must be an animation client, in jukebox navigation a
    /// jukebox client; otherwise the expiry message opens and nothing is loaded.
    /// </summary>
    public void init(AnimationAutomate inAnimation)
    {
        if ((ModeApplication.isNavigation(ModeNavigationApplication.animation) && (AccesAppli.estClientAnimation() == false)) ||
            (ModeApplication.isNavigation(ModeNavigationApplication.jukebox) && (AccesAppli.estClientJukeBox() == false)))
        {
            dialog.ouvrirMessageDexpiration();
            return;
        }
        StartCoroutine(chargementCommentaireActuelEtAffichage(inAnimation));
    }

    /// <summary>
    /// The loading popup opened here is closed at the end of affichageCommentaireAnimation. The
    /// display step receives the comment that the load just stored in localNoteCommentaire.
    /// </summary>
    IEnumerator chargementCommentaireActuelEtAffichage(AnimationAutomate inAnimation)
    {
        popupChargement.Open();
        yield return null;
        yield return StartCoroutine(chargementDuCommentaireExistant(inAnimation));
        yield return StartCoroutine(affichageCommentaireAnimation(inAnimation, localNoteCommentaire));
    }

    public IEnumerator affichageCommentaireAnimation(AnimationAutomate inAnimation, NoteCommentaire inNoteCommentaire)
    {
        FonctionDebug.Log("Affichage commentaire Animation " + inAnimation.nom);
        // A value other than -1 means the animation stands for another one; the whole catalogue is
        // read and that entry is looked up by ID. If it is not found, localAnimation is null and
        // the editor stays hidden.
        if(inAnimation.idAnimationCultureGeneralAleatoire != -1)
        {
            //animation culture gene aleatoire, on recupere l'id exact
            LectureAnimationCatalogueBDD lectureAnimCatalogueBDD = gameObject.AddComponent<LectureAnimationCatalogueBDD>();
            yield return StartCoroutine(lectureAnimCatalogueBDD.lancerLecture(
                                                        "anim_automate",
                                                        false,//identifiant
                                                        true,//utiliserLike 
                                                        true,//limiter acces
                                                        -1));//idSession

            List<AnimationAutomate> listAnimationnRecu = FonctionGeneral.recupListObjetApartirJson<AnimationAutomate>(lectureAnimCatalogueBDD.recupTableauJson());
            // The temporary reader is removed once its JSON has been read.
            Destroy(lectureAnimCatalogueBDD);
            localAnimation = AnimationAutomate.recupAnimationDansListeAnimationVsId(inAnimation.idAnimationCultureGeneralAleatoire, listAnimationnRecu);
        }
        else
        {
            localAnimation = inAnimation;
        }

        // When called from an offer prompt this is a fresh object, so the editor starts blank.
        localNoteCommentaire = inNoteCommentaire;
        if (localAnimation != null)
        {
            nomJeu.text = localAnimation.nom;

            // Only a new comment gets the current user and the animation ID; an existing one keeps
            // the IDs it was saved with.
            if (localNoteCommentaire.ID == -1)
            {
                localNoteCommentaire.idEditeur = Utilisateur.utilisateurActuel.ID;
                localNoteCommentaire.idAnimation = localAnimation.ID;//Pas le bon car different pour animation semaine
            }
            // The creation date is set to today on every display, for an existing comment as well.
            localNoteCommentaire.dateCreation = FonctionGeneral.Clone(DateFiltre.dateAujourdhui);

            // The widget gets the stored note, which becomes its noteInitial and is later sent as
            // the old note when the average is updated.
            note.init(this, localNoteCommentaire, localNoteCommentaire.note);

            entreeCommentaire.text = localNoteCommentaire.commentaire;
            

            ensembleVisible.SetActive(true);
        }
        else
        {
            FonctionDebug.Log("Animation pour commentaire NULL");
            ensembleVisible.SetActive(false);
        }

        // Closes the loading popup in both branches.
        popupChargement.ClosePanel();
    }

    /// <summary>
    /// Reads every comment of the current user from note_commentaire and keeps the one whose
    /// idAnimation matches the watched ID. For a random general-culture animation, the watched ID
    /// is idAnimationCultureGeneralAleatoire rather than ID. The result is left in
    /// localNoteCommentaire.
    /// </summary>
    public IEnumerator chargementDuCommentaireExistant(AnimationAutomate inAnimation)
    {
        FonctionDebug.Log("Chargment commentaire existant animation " + inAnimation.nom);

        // Reset first, so a failed read never leaves the comment of a previously viewed animation
        // in place.
        localNoteCommentaire = new NoteCommentaire();

        if (lectureListCommentaireVsListIdUser == null)
        {
            lectureListCommentaireVsListIdUser = gameObject.AddComponent<LectureListCommentaireVsListIdUserBDD>();
        }
        yield return null;
        yield return StartCoroutine(lectureListCommentaireVsListIdUser.lancerLecture("note_commentaire", Utilisateur.utilisateurActuel.ID.ToString()));
        try
        {
            List<NoteCommentaire> rechercheNoteCommentaire = FonctionGeneral.recupListObjetApartirJson<NoteCommentaire>(lectureListCommentaireVsListIdUser.recupTableauJson());
            //Leve une exception si aucun commentaire recu
            _ = rechercheNoteCommentaire[0].commentaire;
            int idAnimationsurveille = inAnimation.ID;
            if (inAnimation.idAnimationCultureGeneralAleatoire != -1)
            {
                idAnimationsurveille = inAnimation.idAnimationCultureGeneralAleatoire;
            }
            // The first matching entry wins and null entries are skipped; with no match the blank
            // comment stays.
            for (int i = 0; i < rechercheNoteCommentaire.Count; i++)
            {
                if (rechercheNoteCommentaire[i] != null && rechercheNoteCommentaire[i].idAnimation == idAnimationsurveille)
                {
                    localNoteCommentaire = rechercheNoteCommentaire[i];
                    break;
                }
            }
        }
        catch (System.Exception e)
        {
            FonctionDebug.Log(e.ToString());
            // A parse error or an empty answer also ends with a blank comment, which the callers'
            // ID check treats like no comment.
            localNoteCommentaire = new NoteCommentaire();
        }
        FonctionDebug.Log("Sortie chargement commentaire existant " + inAnimation.nom);
    }

    /// <summary>
    /// inAncienneNote is the note before editing. The comment is written with its current ID, its
    /// JSON and its separate fields, and the reply must parse as the new ID before anything else
    /// happens.
    /// </summary>
    public IEnumerator envoyerCommentaireNote(int inAncienneNote)
    {
        popupChargement.Open();
        yield return null;
        if (ajoutModifCommentaireBDD == null)
        {
            ajoutModifCommentaireBDD = gameObject.AddComponent<AjoutModifierCommentaireNoteBDD>();
        }
        yield return StartCoroutine(ajoutModifCommentaireBDD.ecrireDansBDD("note_commentaire", localNoteCommentaire.ID, JsonUtility.ToJson(localNoteCommentaire), localNoteCommentaire.idEditeur, localNoteCommentaire.note, localNoteCommentaire.idAnimation, localNoteCommentaire.versionAnimation, localNoteCommentaire.actif));
        try
        {
            // The server answer is expected to be the comment id; if it does not parse, the
            // save failed: the previous ID is kept and the editor stays open to send again.
            localNoteCommentaire.ID = int.Parse(ajoutModifCommentaireBDD.recupRetourPhp());
            FonctionDebug.Log("Commentaire recu par serveur : " + localNoteCommentaire.ID);
        }
        catch (System.Exception e)
        {
            FonctionDebug.Log(e.ToString());
            popupChargement.ClosePanel();
            dialog.Open("Echec de l'enregistrement de votre avis, veuillez reessayer.", () =>
            {
                //Ne rien faire
            });
            yield break;
        }
        //Modif note moyenne animation si note a changer
        if (localNoteCommentaire.note != inAncienneNote && localNoteCommentaire.actif==true)
        {
            if (modifierNoteAnimation == null)
            {
                modifierNoteAnimation = gameObject.AddComponent<ModifierNoteAnimationBDD>();
            }
            yield return StartCoroutine(modifierNoteAnimation.modifierDansBDD("anim_automate", localNoteCommentaire.idAnimation, inAncienneNote, localNoteCommentaire.note));
            FonctionDebug.Log("Ancienne note : " + inAncienneNote + "\nNouvelle note : " + localNoteCommentaire.note);
        }

        // The sheet is closed and opened again with localAnimation, which
        // affichageCommentaireAnimation set. This is why sending must follow a display.
        retirerEditeur();
        if (afficheurFicheTechnique != null)
        {
            afficheurFicheTechnique.clicRetour();//On ferme et on ouvre pour reafficher la fiche technique avec la bonne note
            ModuleJeu localPreload = ModuleJeu.recupModulePrechargeVsIdFormulaire(localAnimation.idFormulaire);
            Sprite localIcone = null;
            // The icon comes from the preloaded module with the animation's idFormulaire; if that
            // module is not preloaded, the sheet gets a null icon.
            if (localPreload != null)
            {
                localIcone = PieceJointeLocal.recupImageAvecNom(localPreload.lienIcone);
            }
            afficheurFicheTechnique.init(localAnimation, localIcone);
            FonctionDebug.Log("Reaffiche la fiche technique");
        }
        popupChargement.ClosePanel();

        //Modal fin
        dialog.Open("Merci d'avoir donné votre avis !", () =>
        {
            //Ne rien faire
        });
    }

    public void retirerEditeur()
    {
        ensembleVisible.SetActive(false);
    }

    /// <summary>
    /// Validation rules: either a star count or some text is needed, and 1 or 2 stars also require
    /// text. For example, -1 with text is sent, 3 stars with no text is sent, and 2 stars with no
    /// text is refused.
    /// </summary>
    public void clicEnvoyerCommentaireNote()
    {
        //Mettre a jour localNoteCommentaire
        localNoteCommentaire.note = note.noteChoisie;
        localNoteCommentaire.commentaire = entreeCommentaire.text;
        
        //Gerer les position ou on peut envoyer le commentaire
        if (localNoteCommentaire.note == -1 && localNoteCommentaire.commentaire == "")
        {
            dialog.Open("Veuillez choisir un nombre d'étoile ou entrer un commentaire avant de valider.", () =>
            {
                //Ne rien faire
            });
            return;
        }
        if (localNoteCommentaire.note == 1 || localNoteCommentaire.note == 2)
        {
            if (localNoteCommentaire.commentaire == "")
            {
                dialog.Open("Veuillez ajouter un commentaire pour que Pelradex et les autres utilisateurs comprennent en quoi cette animation n'est pas adaptée.", () =>
                {
                    //Ne rien faire
                });
                return;
            }
        }

        //Envoie le commentaire
        StartCoroutine(envoyerCommentaireNote(note.noteInitial));
    }
}
