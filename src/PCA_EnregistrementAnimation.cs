using System.Collections;
using UnityEngine;

/// <summary>
/// Enregistre l'animation en cours de creation (InfoPCA.animationEnCoursDeCreation) dans la table
/// anim_automate.
/// </summary>
public class PCA_EnregistrementAnimation : MonoBehaviour
{
    /// <summary>
    /// Enregistre l'animation puis ouvre la scene inNomScene; en cas d'echec on reste sur la scene
    /// et le dialogue le dit.
    /// </summary>
    public IEnumerator uploadAnimationAutomate(string inNomScene, DialogueModaleLauncher inDialog)
    {
        AnimationAutomate localAnimation = InfoPCA.animationEnCoursDeCreation;
        AjouterCaseBDDretourObjet localAjout = gameObject.AddComponent<AjouterCaseBDDretourObjet>();
        yield return StartCoroutine(localAjout.ecrireDansBDD("anim_automate", localAnimation.ID, JsonUtility.ToJson(localAnimation), 0, true, false, 0, 0));
        InfoPCA.enregistrementProjet = false;
        string retour = localAjout.recupRetourPhp();
        FonctionDebug.Log("Enregistrement animation " + localAnimation.nom + " : " + retour);
        AnimationAutomate localEnregistree = localAjout.recupObjet<AnimationAutomate>();
        if (localEnregistree != null && localEnregistree.ID > 0)
        {
            localAnimation.ID = localEnregistree.ID;
            inDialog.ClosePanel();
            SceneControllerLauncher.loadByName(inNomScene);
        }
        else
        {
            inDialog.Open("Echec de l'enregistrement de l'animation, veuillez reessayer.");
        }
    }
}
