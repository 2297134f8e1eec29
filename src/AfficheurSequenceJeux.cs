/*
 * Sets the label to the current sequence's name when the sequence pointer is below the list size
 * and that entry exists; otherwise the label stays empty.
 */
using UnityEngine;
using UnityEngine.UI;
public class AfficheurSequenceJeux : MonoBehaviour
{
    public Text afficheurNomSequence;

    private void Start()
    {
        afficheurNomSequence.text = "";

        if (AnimationAutomate.animationActuellementUtilisee != null && AnimationAutomate.pointerSequenceActuelle < AnimationAutomate.animationActuellementUtilisee.listSequences.Count && AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle] != null)
        {
            afficheurNomSequence.text = AnimationAutomate.animationActuellementUtilisee.listSequences[AnimationAutomate.pointerSequenceActuelle].nom;
        }

        

        
    }
    void Update()
    {
    }
}
