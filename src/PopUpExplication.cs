using System.Collections;
using UnityEngine;

/// <summary>
/// Une bulle d'aide qui s'ouvre apres un court delai.
/// </summary>
public class PopUpExplication : MonoBehaviour
{
    public GameObject popUp;
    public float tempsAvantAnimation = 1.0f;

    public void lancerExplication()
    {
        StartCoroutine(ouvrirApresDelai());
    }

    IEnumerator ouvrirApresDelai()
    {
        yield return new WaitForSeconds(tempsAvantAnimation);
        popUp.SetActive(true);
    }

    public void clicFermer()
    {
        popUp.SetActive(false);
    }
}
