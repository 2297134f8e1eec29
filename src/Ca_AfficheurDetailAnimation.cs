/*
 * Shows the animation's name and icon at once, then reads its row back from anim_automate in a
 * coroutine. The rating average and count are copied onto the object it was given, so every other
 * holder of that same object sees them too. The rating text stays empty until the read ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fiche technique d'une animation du catalogue : son nom, l'icone de son module et sa note
/// moyenne, relue sur le serveur a chaque ouverture; on peut y donner son avis.
/// </summary>
public class Ca_AfficheurDetailAnimation : MonoBehaviour
{
    public GameObject ensembleVisible;
    public Text nomAnimation;
    public Text noteAnimation;
    public Image iconeModule;

    public Ca_CatalogueEnLigne scriptCatalogueEnLigne;
    public EditeurCommentaireNote editeurCommentaireNote;

    private AnimationAutomate animationAffichee;

    public void init(AnimationAutomate inAnimation, Sprite inIcone)
    {
        animationAffichee = inAnimation;
        nomAnimation.text = inAnimation.nom;
        iconeModule.sprite = inIcone;
        // Cleared so that a previously shown animation's rating does not stay visible while the
        // read runs.
        noteAnimation.text = "";
        ensembleVisible.SetActive(true);
        StartCoroutine(affichageNote());
    }

    IEnumerator affichageNote()
    {
        LectureListBDD lectureAnimation = gameObject.AddComponent<LectureListBDD>();
        yield return StartCoroutine(lectureAnimation.lancerLecture("anim_automate", animationAffichee.ID.ToString()));
        string[] tableauJson = lectureAnimation.recupTableauJson();
        // When no row comes back, the rating values already on the object are kept.
        if (tableauJson.Length > 0)
        {
            AnimationAutomate animationServeur = JsonUtility.FromJson<AnimationAutomate>(tableauJson[0]);
            animationAffichee.noteMoyenne = animationServeur.noteMoyenne;
            animationAffichee.nbNote = animationServeur.nbNote;
        }
        // Example: noteMoyenne 4 with 3 ratings shows "Note : 4/5 (3 avis)", because the format
        // drops a zero decimal.
        noteAnimation.text = animationAffichee.nbNote == 0 ? "Pas encore de note" : "Note : " + animationAffichee.noteMoyenne.ToString("0.#") + "/5 (" + animationAffichee.nbNote + " avis)";
        Destroy(lectureAnimation);
    }

    public void clicDonnerAvis()
    {
        editeurCommentaireNote.init(animationAffichee);
    }

    public void clicRetour()
    {
        ensembleVisible.SetActive(false);
    }
}
