/*
 * Classifies the connection once per run from the first animation load time it receives.
 */
using UnityEngine;

public class CheckPing : MonoBehaviour {
    public static bool connexionLente;
    /// <summary>
    /// Static, so only the first call of the run sets connexionLente; later calls only log.
    /// </summary>
    private static bool dejaInit;

    private const float TEMPS_LIMIT_CHARGEMENT_ANIMATION = 1f;

    // Start is called before the first frame update
    void Start () {

    }

    // Update is called once per frame
    void Update () {

    }

    /// <summary>
    /// A value of 1.4 marks the connection slow; exactly 1 does not, since the test is strictly
    /// greater.
    /// </summary>
    public static void maj(float inTempsChargementAnimation) {
        FonctionDebug.Log("Temps chargement animation : " + inTempsChargementAnimation.ToString());
        if (!dejaInit) {
            dejaInit = true;

            if (inTempsChargementAnimation > TEMPS_LIMIT_CHARGEMENT_ANIMATION) {
                connexionLente = true;
            } else {
                connexionLente = false;
            }
        }
    }
}
