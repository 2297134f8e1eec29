using System.Collections;
using UnityEngine;

/// <summary>
/// Enregistre l'usage de la partie en cours (ChargementEnJeu.utilisationAnimation) dans la table
/// utilisations du serveur, une fois par partie.
/// </summary>
public class RemonterUtilisationAnimationServeur : MonoBehaviour
{
    /// <summary>
    /// Vrai une fois l'usage de la partie en cours enregistre.
    /// </summary>
    public static bool utilisationRemontee = false;

    public IEnumerator remonterUtilisationActuelle()
    {
        UtilisationAnimation localUtilisation = ChargementEnJeu.utilisationAnimation;
        if (utilisationRemontee || localUtilisation.idAnimation == -1)
        {
            yield break;
        }
        localUtilisation.heureFinAnimation = HeureFiltre.heureActuelle;

        AjouterCaseBDD localAjout = gameObject.AddComponent<AjouterCaseBDD>();
        yield return StartCoroutine(localAjout.ecrireDansBDD("utilisations", localUtilisation.ID, JsonUtility.ToJson(localUtilisation), 0, true, false, 0, 0));
        utilisationRemontee = localAjout.recupRetourPhp() == "Ajout reussi";
        FonctionDebug.Log("Remontee utilisation animation " + localUtilisation.idAnimation.ToString() + " : " + localAjout.recupRetourPhp());
    }
}
