/*
 * Reads an image from the local disk, checks that it exists and how large it is, builds a server
 * file name from it and posts it with a form to the server's upload script. The resulting name is
 * kept in a field that callers read through obtenirNomImageServeur after the coroutine ends. That
 * field starts as the old name, so any early exit or unexpected reply leaves the old name in
 * place.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/**
*       UploadImageToServer
*   Envoie une image de l'ordinateur dans un dossier du serveur et garde le nom qu'elle y porte
*/

public class UploadImageToServer : MonoBehaviour
{
    private string nomImageServeur = "";

    void Start()
    {

    }

    void Update()
    {

    }

    /**
    *       UploadImageToServerFromLocal(ancien nom, chemin local, dossier serveur, nom unique, taille max en octets)
    *   sans image choisie, ou si l'envoi echoue, l'image reste l'ancienne
    */
    public IEnumerator UploadImageToServerFromLocal(string inAncienNomImage, string inCheminLocal, string inDossierServeur, bool inNomUnique, double inTailleMaxOctets)
    {
        nomImageServeur = inAncienNomImage;

        if (inCheminLocal == null || inCheminLocal == "")
        {
            yield break;
        }
        if (!File.Exists(inCheminLocal))
        {
            FonctionDebug.Log("ERREUR upload image: fichier introuvable " + inCheminLocal);
            yield break;
        }

        byte[] donneesImage = File.ReadAllBytes(inCheminLocal);
        // The size is compared as a double, so a limit of 0 rejects any non-empty file.
        if (donneesImage.Length > inTailleMaxOctets)
        {
            FonctionDebug.Log("ERREUR upload image: image trop lourde (" + donneesImage.Length.ToString() + " octets)");
            yield break;
        }

        string nomFichier = FonctionTexte.filtreMauvaisCharNomFichierServeur(Path.GetFileNameWithoutExtension(inCheminLocal));
        if (inNomUnique)
        {
            // With inNomUnique, the filtered base name gets the local time to the second, so
            // Photo.PNG becomes Photo_yyyyMMddHHmmss.png with the digits filled in. Two uploads of
            // the same file within one second still get the same name.
            nomFichier += "_" + DateTime.Now.ToString("yyyyMMddHHmmss");
        }
        // The extension is lowercased and appended after the suffix, so the suffix always sits
        // before it.
        nomFichier += Path.GetExtension(inCheminLocal).ToLower();

        WWWForm monFormulaire = new WWWForm();
        monFormulaire.AddField("dossier", inDossierServeur);
        monFormulaire.AddField("nomFichier", nomFichier);
        monFormulaire.AddBinaryData("fichier", donneesImage, nomFichier);
        yield return StartCoroutine(LectureBDD.posterFormulaireBDD("scriptCommun/uploadImage.php", monFormulaire, r =>
        {
            // Success is recognised only when the script echoes back exactly the name sent. Any
            // other reply, including an empty one, keeps the old name.
            if (r == nomFichier)
            {
                nomImageServeur = nomFichier;
                FonctionDebug.Log("image envoyee : " + inDossierServeur + nomFichier);
            }
            else
            {
                FonctionDebug.Log("ERREUR PHP: retour incoherent: " + r);
            }
        }));
    }

    public string obtenirNomImageServeur()
    {
        return nomImageServeur;
    }
}
