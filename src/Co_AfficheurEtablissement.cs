/*
 * Shows one target site on the communication edit screen and gives back its ID. Deleting the row
 * destroys its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class Co_AfficheurEtablissement : MonoBehaviour
{
    public Text nomEtablissement;
    
    private int idEtablissement;

    private Co_EditionElementCommunication scriptEditionElementCommuncation;
    
    private void Start()
    {

    }

    private void Update()
    {

    }

    public void init(Etablissement inEtablissement, Co_EditionElementCommunication inEditionElementCommunication)
    {
        this.scriptEditionElementCommuncation = inEditionElementCommunication;
        // With a null site the ID stays 0, and the save step skips IDs of 0.
        if(inEtablissement != null)
        {
            this.idEtablissement = inEtablissement.ID;
            this.nomEtablissement.text = inEtablissement.raisonSocial;
        }
    }

    public void clicSupprimerEtablissement()
    {
        // The edit screen's reference then compares equal to null, so the save drops this site.
        Destroy(gameObject);
    }
    
    public int recupIdEtablissement()
    {
        return this.idEtablissement;
    }
}
