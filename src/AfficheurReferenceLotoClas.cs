/*
 * Shows one card's entry in the card choice list, with a delete button that is active only while
 * no ball has been drawn. Deleting removes its number and this display from ChoixCartonLotoClas's
 * static lists, then destroys the row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static AnimationAutomate;

public class AfficheurReferenceLotoClas : MonoBehaviour
{
    public Text entreeNumero;
    public InputField entreeNomResident;
    public GameObject boutonSupprimerCartons;


    public void Awake()
    {
        if (infoLotoLotoClas.listBallDrawned.Count > 0)
        {
            boutonSupprimerCartons.SetActive(false);
        }
        else
        {
            boutonSupprimerCartons.SetActive(true);
        }
    }
    public void clicSupprimer()
    {
        ChoixCartonLotoClas.listNumeroDejaUtilisee.Remove(entreeNumero.text);
        ChoixCartonLotoClas.listAfficheurCarton.Remove(this);
        // Destroy only takes effect at the end of the frame, so detaching first takes the row out
        // of its parent's children right away.
        transform.parent = null;
        Destroy(this.gameObject);
    }
}
