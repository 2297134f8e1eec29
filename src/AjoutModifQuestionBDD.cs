using System.Collections;
using UnityEngine;

/// <summary>
/// Enregistre une question (table questions), nouvelle ou modifiee; idRetourne est son ID, -1 en
/// cas d'echec.
/// </summary>
public class AjoutModifQuestionBDD : MonoBehaviour
{
    public int idRetourne = -1;

    public IEnumerator ecrireQuestionDansBDD(QuestionEnLigne inQuestion)
    {
        idRetourne = -1;
        AjouterCaseBDDretourObjet ecriture = gameObject.AddComponent<AjouterCaseBDDretourObjet>();
        // A question created in an activity stays private (not public) until it is moderated.
        yield return StartCoroutine(ecriture.ecrireDansBDD("questions", inQuestion.ID, JsonUtility.ToJson(inQuestion), 0, true, inQuestion.estModererPublic(), 0, 0));
        QuestionEnLigne questionEnregistree = ecriture.recupObjet<QuestionEnLigne>();
        if (questionEnregistree != null && questionEnregistree.ID > 0)
        {
            idRetourne = questionEnregistree.ID;
        }
        Destroy(ecriture);
    }
}
