/*
 * Shows loading progress as a bar whose right edge moves between positionBarreMin and
 * positionBarreMax, with a text readout. The object hides itself on Awake. initPositionBarre
 * stores the file size, resets the bar and shows it, and later adapterPourcentage calls move the
 * bar. With a size of at least 1000 bytes, the progress value is a 0–1 fraction shown in Ko;
 * otherwise it is read as a 0–100 percent.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarreDeChargement : MonoBehaviour
{
    public float positionBarreMin;
    public float positionBarreMax;
    public GameObject barre;
    public Text affichePourcentage;
    public Text afficheInfoChargement;

    private const float centPourCent = 100.0f;
    private long tailleFichierEnKo;

    private void Awake()
    {
        gameObject.SetActive(false);
    }

    private void Start()
    {
        
    }

    private void Update()
    {
        
    }

    public void cacherProgression()
    {
        gameObject.SetActive(false);
    }


    public void initPositionBarre(long inTailleFichier, string inInitTexte)
    {
        // Integer division: under 1000 bytes gives 0, which selects percent mode, and 2 500 000
        // bytes gives 2500 Ko.
        tailleFichierEnKo = inTailleFichier / 1000;

        if (tailleFichierEnKo == 0)
        {
            affichePourcentage.text = "0 %";
        }
        else
        {
            affichePourcentage.text = "0/" + tailleFichierEnKo.ToString() + " Ko";
        }
        afficheInfoChargement.text = inInitTexte;
        RectTransform barreRectTransform = barre.GetComponent<RectTransform>();
        // Setting the right edge offset to positionBarreMin sets the bar back to its starting
        // length.
        barreRectTransform.offsetMax = new Vector2(positionBarreMin, barreRectTransform.offsetMax.y);
        gameObject.SetActive(true);
    }


    public void adapterPourcentageAvecCommentaire(float inPourcentage, string inInfoChargement)
    {
        afficheInfoChargement.text = inInfoChargement;
        adapterPourcentage(inPourcentage);
    }

    public void adapterPourcentage(float inPourcentage)
    {
        float positionFinaleBarre = 0.0f;

        if (tailleFichierEnKo == 0)
        {
            affichePourcentage.text = inPourcentage.ToString("0") + " %";
            positionFinaleBarre = positionBarreMin + (inPourcentage / centPourCent) * (positionBarreMax - positionBarreMin);
        }
        else
        {
            // For example, 0.4 with 2500 Ko shows "1000/2500 Ko" and places the bar at 40% of the
            // range.
            affichePourcentage.text = ((int)(inPourcentage * tailleFichierEnKo)).ToString() + "/" + tailleFichierEnKo.ToString() + " Ko";
            positionFinaleBarre = positionBarreMin + (inPourcentage) * (positionBarreMax - positionBarreMin);
        }

        RectTransform barreRectTransform = barre.GetComponent<RectTransform>();
        // Values of 100 or more pin the bar at positionBarreMax.
        if (inPourcentage < centPourCent)
        {
            barreRectTransform.offsetMax = new Vector2(positionFinaleBarre, barreRectTransform.offsetMax.y);
        }
        else
        {
            barreRectTransform.offsetMax = new Vector2(positionBarreMax, barreRectTransform.offsetMax.y);
        }
    }
}
