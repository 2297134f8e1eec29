/*
 * Shows a text with an optional image, both entered through init. init resets the sprite, writes
 * the text into both text fields and then picks one of two layouts. If an image name or a data id
 * is given, it shows the with-image text, a loading popup and the rounded-mask display, and starts
 * a coroutine. That coroutine waits for a temporary ChargementImage component to fill the image,
 * fits the mask to the sprite, hides the popup and removes the loader. Otherwise only the no-image
 * text is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class AfficheurTexteEtImage : MonoBehaviour
{
    public Image image;
    public GA_AffichageImageAvecBoutArrondi affichageImageBoutArrondi;
    public GameObject popupChargementImage;
    public Text textAvecImage;
    public Text textSansImage;

    /// <summary>
    /// Clears both texts and the sprite at startup, so nothing from the scene shows before init
    /// runs.
    /// </summary>
    void Awake()
    {
        textAvecImage.text = "";
        textSansImage.text = "";
        image.sprite = null;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void init(string inTexteAafficher,string inNomImage,string inRepertoireImage,int inIdDonneeImage)
    {
        image.sprite = null;
        textAvecImage.text = inTexteAafficher;
        textSansImage.text = inTexteAafficher;
        // Either value is enough to take the image path: an empty name with a valid id still loads
        // an image, and so does a name with id -1.
        if (inNomImage != ""||inIdDonneeImage!=-1)
        {
            textAvecImage.gameObject.SetActive(true);
            textSansImage.gameObject.SetActive(false);
            popupChargementImage.SetActive(true);
            affichageImageBoutArrondi.gameObject.SetActive(true);
            StartCoroutine(affichageImage(inIdDonneeImage, inNomImage, inRepertoireImage));
        }
        else
        {
            textAvecImage.gameObject.SetActive(false);
            textSansImage.gameObject.SetActive(true);
            popupChargementImage.SetActive(false);
            affichageImageBoutArrondi.gameObject.SetActive(false);
        }
    }
    IEnumerator affichageImage(int inIdDonneeImage, string inNomImage, string inRepertoireImage)
    {
        ChargementImage chargement = gameObject.AddComponent<ChargementImage>();
        yield return StartCoroutine(chargement.chargementImage(inIdDonneeImage, inNomImage, inRepertoireImage, image));
        // The sprite was cleared in init, so it is still null here if the load produced nothing;
        // the mask is then left unscaled.
        if (affichageImageBoutArrondi != null&&image.sprite!=null)
        {
            affichageImageBoutArrondi.scaleMaskToSprite();
        }
        popupChargementImage.SetActive(false);
        // A new loader component is added on each call, so it is removed once its coroutine has
        // finished.
        Destroy(chargement);
    }
}
