using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Choix d'une note de 1 a 5 etoiles (-1 : pas de note).
/// </summary>
public class Note : MonoBehaviour
{
    public Text affichageEtoiles;

    public int noteChoisie = -1;
    /// <summary>
    /// La note a l'ouverture de l'editeur, pour savoir si elle a change.
    /// </summary>
    public int noteInitial = -1;

    public void init(EditeurCommentaireNote inEditeur, NoteCommentaire inNoteCommentaire, int inNote)
    {
        noteInitial = inNote;
        clicEtoile(inNote);
    }

    public void clicEtoile(int inNbEtoiles)
    {
        noteChoisie = inNbEtoiles;
        affichageEtoiles.text = noteChoisie < 1 ? "" : new string('★', noteChoisie) + new string('☆', 5 - noteChoisie);
    }
}
