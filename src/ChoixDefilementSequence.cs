/*
 * Keeps an index into the animation's sequence list, clamped at start and moved one step either
 * way with wrap-around. Each move updates the label and notifies the display script, which reads
 * the index through recupChoix.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fait defiler les sequences de l'animation en creation; chaque changement est passe a l'ecran.
/// </summary>
public class ChoixDefilementSequence : MonoBehaviour
{
    public Text texteNomSequence;
    private PCA_AffichageAnimationEnCreation scriptAffichage;
    private List<SequenceAutomate> listSequences = new List<SequenceAutomate>();
    private int pointer = 0;

    public void init(PCA_AffichageAnimationEnCreation inScript, List<SequenceAutomate> inListSequences, int inPointer)
    {
        scriptAffichage = inScript;
        listSequences = inListSequences;
        // Example: an index of 7 with 3 sequences becomes 2, and -1 becomes 0.
        pointer = System.Math.Clamp(inPointer, 0, listSequences.Count - 1);
        afficherNom();
    }

    public int recupChoix()
    {
        return pointer;
    }

    public void clicSequenceSuivante()
    {
        changerSequence(1);
    }

    public void clicSequencePrecedente()
    {
        changerSequence(-1);
    }

    /// <summary>
    /// Adding Count before the modulo keeps the sum non-negative; from index 0 of 3, a step of -1
    /// gives (0-1+3)%3 = 2.
    /// </summary>
    void changerSequence(int inDecalage)
    {
        // The list wraps around in both directions.
        pointer = (pointer + inDecalage + listSequences.Count) % listSequences.Count;
        afficherNom();
        scriptAffichage.changementSequence();
    }

    void afficherNom()
    {
        texteNomSequence.text = (pointer + 1) + "/" + listSequences.Count + " " + listSequences[pointer].nom;
    }
}
