using System.Collections;
using UnityEngine;

/// <summary>
/// Relie la donnee son en cours d'edition dans la bibliotheque des sons a un titre du jukebox.
/// </summary>
public class BS_lienAvecJukebox : MonoBehaviour
{
    /// <summary>
    /// ID de la donnee son en cours d'edition.
    /// </summary>
    public int idDonneeSonEnEdition = -1;
    public DialogueModaleLauncher dialog;

    /// <summary>
    /// Le premier bloc du titre prend le son edite, puis le titre est enregistre dans la table
    /// questions.
    /// </summary>
    public IEnumerator lieTitreJukeBoxAdonnneSon(QuestionEnLigne inTitre)
    {
        inTitre.question[0].idDonneeSon = idDonneeSonEnEdition;
        AjouterCaseBDD localAjout = gameObject.AddComponent<AjouterCaseBDD>();
        yield return StartCoroutine(localAjout.ecrireDansBDD("questions", inTitre.ID, JsonUtility.ToJson(inTitre), 0, true, true, 0, 0));
        if (localAjout.recupRetourPhp() == "MAJ reussi!")
        {
            dialog.Open("Le titre \"" + inTitre.recupQuestionTexte() + "\" est relié au son.");
        }
        else
        {
            inTitre.question[0].idDonneeSon = -1;
            dialog.Open("Echec de l'enregistrement du lien, veuillez reessayer.");
        }
        Destroy(localAjout);
    }
}
