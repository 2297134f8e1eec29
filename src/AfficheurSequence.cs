/*
 * Shows one sequence of the animation in use as a row in a list. init binds the row to an index in
 * AnimationAutomate.animationActuellementUtilisee.listSequences and fills the name, the content
 * count and the launch button. chargementImageSequence then loads the picture. A click stores the
 * index as the sequence to play and loads the next question. init must run before the other two,
 * because both read the sequence or the index that it stores.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AfficheurSequence : MonoBehaviour
{
    public Text texteNomSequence;
    public Text texteNombreDeQuestion;
    public Image boutonLancer;
    public Image imageSequence;
    public GameObject flagDesactive;

    private int localPointerSequenceAutomate;
    private SequenceAutomate localSequence;

    private void Awake()
    {
        // The image stays transparent until chargementImageSequence has a sprite, so a row without
        // a picture shows nothing there.
        imageSequence.color = Color.clear;
    }

    private void Start()
    {

    }

    private void Update()
    {

    }

    public void init(int inPointerSequence)
    {
        localSequence = AnimationAutomate.animationActuellementUtilisee.listSequences[inPointerSequence];
        localPointerSequenceAutomate = inPointerSequence;

        texteNomSequence.text = FonctionTexte.recupTexteAvecEspaceInsecable(localSequence.nom);

        texteNombreDeQuestion.text = "Contenus : " + localSequence.recupQuestionRestanteDeLaSequence().Count.ToString();

        if (boutonLancer != null)
        {
            // A sequence with no remaining content can't be launched: the button stops taking
            // clicks and the disabled flag is shown.
            if (localSequence.recupQuestionRestanteDeLaSequence().Count > 0)
            {
                boutonLancer.raycastTarget = true;
                flagDesactive.SetActive(false);
            }
            else
            {
                boutonLancer.raycastTarget = false;
                flagDesactive.SetActive(true);
            }
        }
    }

    public IEnumerator chargementImageSequence()
    {     
        imageSequence.sprite = null;

        // A new ChargementImage is added on each call, and the yields let a frame pass before and
        // after the load.
        ChargementImage localChargementImage = gameObject.AddComponent<ChargementImage>();
        yield return null;
        yield return StartCoroutine(localChargementImage.chargementImage(localSequence.idImageBibli, localSequence.lienImage, "upload/Image/AnimationAuto/", imageSequence, false));
        yield return null;
        // White shows the loaded sprite as it is; without a sprite the image goes back to
        // transparent.
        if (imageSequence.sprite == null)
        {
            imageSequence.color = Color.clear;
        }
        else
        {
            imageSequence.color = Color.white;
        }
    }

    public void clicLancerSequence()
    {
        AnimationAutomate.pointerSequenceActuelle = localPointerSequenceAutomate;
        FonctionDebug.Log("On lance la sequence : " + AnimationAutomate.pointerSequenceActuelle.ToString());
        ChargementEnJeu.chargementQuestionSuivante(false, false);
    }
}
