/*
 * Downloads the graphics asset bundle of an animation again. It reads the animation row from
 * anim_automate, then its graphic version from nouvelle_version_graphique, then deletes any local
 * copy and downloads the Windows bundle into the given folder. Success is reported through the
 * enregistrementOK field, not a return value, so callers read it after the coroutine ends. Errors
 * are shown in the dialog passed in. rechargerTousLesAssetBundleAvecListLiensHL repeats this for
 * each offline animation and counts failures in nbProblemeDetecte.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Eu_RechargerAssetBundle : MonoBehaviour
{
    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        if (localWWW != null && localWWW.isDone)
        {
            dialog.Open(localWWW.progress.ToString() + " / " + tailleAssetBundle.ToString());
        }
    }

    /// <summary>
    /// Reset to false at the start of each reload and set to true only once the file has been
    /// written.
    /// </summary>
    public bool enregistrementOK;
    private WWW localWWW;
    /// <summary>
    /// Number of animations whose reload left enregistrementOK false during a batch.
    /// </summary>
    public int nbProblemeDetecte;

    private DialogueModaleLauncher dialog;

    /// <summary>
    /// Bundle size reported by the server, fetched before the download starts.
    /// </summary>
    private long tailleAssetBundle;

    public IEnumerator rechargerAnimationPuisAssetBundle(int inIdAnimation, DialogueModaleLauncher inDialog, string inCheminEnregistrement)
    {
        localWWW = null;
        enregistrementOK = false;
        dialog = inDialog;
        repertoireExe = inCheminEnregistrement;

        //recup infomation animation correspondante
        LectureListBDD lectureAnimationBDD = gameObject.AddComponent<LectureListBDD>();
        yield return null;
        yield return StartCoroutine(lectureAnimationBDD.lancerLecture(
                                                        "anim_automate",
                                                        inIdAnimation.ToString(),
                                                        false,
                                                        ""));//pas d'interet pour le webgl : constant
        AnimationAutomate rechercheAccesAnimation = null;
        try
        {
            FonctionDebug.Log(lectureAnimationBDD.recupTableauJson()[0]);
            // Only the first JSON entry is used; an empty answer or a parse error leaves the
            // animation null, and the reload then ends with enregistrementOK false.
            rechercheAccesAnimation = JsonUtility.FromJson<AnimationAutomate>(lectureAnimationBDD.recupTableauJson()[0]);
        }
        catch (System.Exception)
        {
            rechercheAccesAnimation = null;
        }

        //recupererversiongraphique
        if (rechercheAccesAnimation != null)//enfait iddemodule si on n'as pas la bonne version
        {
            yield return StartCoroutine(lectureAnimationBDD.lancerLecture(
                                "nouvelle_version_graphique",
                                rechercheAccesAnimation.idVersionGraphique.ToString(),
                                false,
                                ""));//pas d'interet pour le webgl : constant
            
            VersionGraphique rechercheVersion = null;
            try
            {
                rechercheVersion = JsonUtility.FromJson<VersionGraphique>(lectureAnimationBDD.recupTableauJson()[0]);
                FonctionDebug.Log("Telechargement asset bundle : " + rechercheVersion.nomAssetBundleAcharge);
            }
            catch (System.Exception)
            {
                rechercheVersion = null;
            }

            //telecharger l'assetbundle
            if (rechercheVersion != null)
            {
                yield return StartCoroutine(telechargerAssetBundle(rechercheVersion.nomAssetBundleAcharge));
            }
            else
            {
                enregistrementOK = false;
            }

        }
    }

    private string repertoireExe = "";
    private IEnumerator telechargerAssetBundle(string inLienAssetBundle)
    {
        // For example, a bundle name "foret_" gives the server address followed by
        // "assetBundle3/foret_windows"; the local file name is taken from that URL.
        string urlVersion = InfoGeneral.adresseServer + "assetBundle3/" + inLienAssetBundle + "windows";
        string nomVersion = UriHelper.GetFileName(urlVersion);
        //Supprimer assetbundle si present
        if (System.IO.File.Exists(repertoireExe + "/" + nomVersion))
        {
            System.IO.File.Delete(repertoireExe + "/" + nomVersion);
        }

        //phrase telechargement
        tailleAssetBundle = FonctionServeur.getNbByteURL(urlVersion);
        FonctionDebug.Log("Nb octets version graphique: " + tailleAssetBundle + "\nchemin : " + urlVersion);
        
        yield return StartCoroutine(telechargerVgraphique(urlVersion, nomVersion));
        
    }

    private IEnumerator telechargerVgraphique(string url, string inFileName)
    {
        localWWW = new WWW(url);
        // Yielding on the WWW object suspends until the request has finished.
        yield return localWWW;
        if (localWWW.isDone && localWWW.error == null)
        {
            try
            {
                // A write failure is caught and shown, and enregistrementOK stays false.
                System.IO.File.WriteAllBytes(repertoireExe + "/" + inFileName, localWWW.bytes);
                enregistrementOK = true;
            }
            catch (System.Exception e)
            {
                dialog.Open("Problème enregistrement : " + e.Message, () =>
                {
                   //Ne rien faire
                });
            }
        }
        else
        {
            dialog.Open("Problème de téléchargement : " + localWWW.error, () =>
            {
                //Ne rien faire
            });
        }
        repertoireExe = repertoireExe + "/" + inFileName;
        // Released and cleared so Update no longer reads the finished request.
        localWWW.Dispose();
        localWWW = null;
        Resources.UnloadUnusedAssets();//Attention enorme charge de CPU necessaire
    }

    public IEnumerator rechargerToutLesAssetBundleDeLaTablette(DialogueModaleLauncher inDialog)
    {
        enregistrementOK = true;
        nbProblemeDetecte = 0;

        inDialog.Open("Rechargement de la partie animation");
        yield break;
    }

    /// <summary>
    /// Rebuilds the offline animations from the folder list, shows a counter such as "(2/3)" and
    /// reloads each in turn. Each reload that fails adds one to nbProblemeDetecte, which this
    /// method does not reset.
    /// </summary>
    private IEnumerator rechargerTousLesAssetBundleAvecListLiensHL(string inPartie, List<string> inListListLiensHL, DialogueModaleLauncher inDialog, string inRepertoireEnregistrement)
    {
        List<AnimationHorsLigne> localListAnimation;
        localListAnimation = EspaceUtilisateurHorsLigne.recupListAnimationHorsLigneStocke(inListListLiensHL);
        for (int i = 0; i < localListAnimation.Count; i++)
        {
            inDialog.Open("Rechargement de la partie " + inPartie + " (" + (i + 1) + "/" + localListAnimation.Count + ")");
            if (localListAnimation[i] != null)
            {
                yield return StartCoroutine(rechargerAnimationPuisAssetBundle(localListAnimation[i].ID, inDialog, inRepertoireEnregistrement));
                if (enregistrementOK == false)
                {
                    nbProblemeDetecte++;
                }
            }           
        }
    }
}
