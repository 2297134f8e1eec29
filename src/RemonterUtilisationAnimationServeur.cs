using System.Collections;
using UnityEngine;

/// <summary>
/// Enregistre l'usage de la partie en cours (ChargementEnJeu.utilisationAnimation) dans la table
/// utilisations du serveur; il garde l'ID de sa ligne, que chaque envoi suivant met a jour.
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
        if (localUtilisation.idAnimation == -1)
        {
            yield break;
        }
        localUtilisation.heureFinAnimation = HeureFiltre.heureActuelle;

        AjouterCaseBDDretourObjet localAjout = gameObject.AddComponent<AjouterCaseBDDretourObjet>();
        yield return StartCoroutine(localAjout.ecrireDansBDD("utilisations", localUtilisation.ID, JsonUtility.ToJson(localUtilisation), 0, true, false, 0, 0));
        UtilisationAnimation localEnregistree = localAjout.recupObjet<UtilisationAnimation>();
        utilisationRemontee = localEnregistree != null && localEnregistree.ID > 0;
        localUtilisation.ID = utilisationRemontee ? localEnregistree.ID : localUtilisation.ID;
        FonctionDebug.Log("Remontee utilisation animation " + localUtilisation.idAnimation.ToString() + " : " + localAjout.recupRetourPhp());
    }
}
