/*
 * Displays one past use of an animation: its name with the total challenge score, the date, the
 * start and end times, and the duration.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mc_afficheurUtilisationHistorique : MonoBehaviour
{
    public Text nomDuJeu;
    public Text dateAnimation;
    public Text heureDebut;
    public Text heureFin;
    public Text duree;
    
    public UtilisationAnimation localUtilisationAnimation;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void affichageUtilisationComplete(UtilisationAnimation inUtilisationAnimation)
    {
        localUtilisationAnimation = inUtilisationAnimation;
        nomDuJeu.text = inUtilisationAnimation.nomAnimation + "(" + inUtilisationAnimation.recuperationDuScoreTotalDefi().ToString() + ")";
        dateAnimation.text = inUtilisationAnimation.dateAnimation.recupDateTexte();
        heureDebut.text = inUtilisationAnimation.heureDebutAnimation.recupEnTexte();
        heureFin.text = inUtilisationAnimation.heureFinAnimation.recupEnTexte();

        // The duration is nbMinutesEntreHeures applied to the start and end times, shown followed
        // by " minutes".
        duree.text = HeureFiltre.nbMinutesEntreHeures(inUtilisationAnimation.heureDebutAnimation, inUtilisationAnimation.heureFinAnimation).ToString() + " minutes";
    }

}
