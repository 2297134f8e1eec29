/*
 * Builds a word staircase puzzle. From a dictionary grouped by word length, it picks one word for
 * each length from 2 to 7 letters. Each word holds all letters of the previous one plus one more,
 * and the chain is built by random tries with backtracking. The words are then shown with the
 * added letter, can be revealed or covered, and can be captured as screenshots in two colour
 * schemes. The dictionary load is static and happens once, while each scene load builds a new
 * chain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class QuestionEscalierMots : MonoBehaviour
{
    List<WordBonMot> listMotsAtrouve = new List<WordBonMot> ();
    /// <summary>
    /// Words found to have no possible next word; candidates in this list are skipped for the rest
    /// of this scene.
    /// </summary>
    List<string> listMotSansSuitePossible = new List<string>();

    /// <summary>
    /// Static, so the dictionary is read only on the first scene load, and later loads reuse the
    /// static word lists.
    /// </summary>
    static bool dictionnaireDejaCharge = false;

    public GameObject affichageConsigne;
    LectureDicoAvecCongugaison scriptLectureDico;

    public static int nbLettresMotLePlusPetit = 2;
    public static int nbLettresMotLePlusGrand = 7;
    /// <summary>
    /// Bound on loop passes; if it is reached, nothing is displayed.
    /// </summary>
    private const int nbTentativeMAX = 100000;

    public GameObject afficheurMot;
    public GameObject supportAfficheurMot;

    List<AfficheurMotEscalier> listAfficheurMot = new List<AfficheurMotEscalier>();

    private const string nomDossierEscalierMots = "/EscalierMots";
    static int numeroEscalierMots = 0;
    public GameObject boutonGenererImageEsaclierMots;
    public GameObject boutonSuivant;

    public ObjetMiseAuxCouleursGazette scriptCouleurGazette;

    void Awake()
    {
        afficheurMot.SetActive(false);
    }

    // Use this for initialization
    void Start ()
    {
        StartCoroutine(init());   
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    IEnumerator init()
    {
        if (dictionnaireDejaCharge == false)
        {
            scriptLectureDico = gameObject.AddComponent<LectureDicoAvecCongugaison>();
            yield return StartCoroutine(scriptLectureDico.remplirListQuestionAvecFichier(nbLettresMotLePlusPetit, nbLettresMotLePlusGrand));
            dictionnaireDejaCharge = true;
        }

        //Determiner liste des mots
        listMotsAtrouve.Clear();
        int incrementTentativeMAX = 0;
        // With lengths 2 to 7, the target is 6 words. The index into listMotVsNbCharAvecDef is the
        // number of words found so far, so each step draws from the next length group.
        while (listMotsAtrouve.Count < nbLettresMotLePlusGrand - nbLettresMotLePlusPetit + 1 && incrementTentativeMAX < nbTentativeMAX)
        {
            incrementTentativeMAX++;
            List<WordBonMot> copieListMot = FonctionGeneral.copieList<WordBonMot>(LectureDicoAvecCongugaison.listMotVsNbCharAvecDef[listMotsAtrouve.Count]);
            if (listMotsAtrouve.Count == 0)
            {
                // The first word is a random word of the shortest group, with no constraint.
                listMotsAtrouve.Add(copieListMot[Random.Range(0, copieListMot.Count)]);
                FonctionDebug.Log("Mot 2 lettres : " + listMotsAtrouve[listMotsAtrouve.Count - 1].word + " / d : " + listMotsAtrouve[listMotsAtrouve.Count - 1].def);
            }
            else
            {
                string motLettreDejaAtrouve = listMotsAtrouve[listMotsAtrouve.Count - 1].word;
                while (copieListMot.Count > 0)
                {
                    int indiceChoisit = Random.Range(0, copieListMot.Count);

                    bool estCompatible = true;

                    if (listMotSansSuitePossible.Contains(copieListMot[indiceChoisit].word) == false)
                    {

                        // Compatibility check: every letter of the previous word must be found in
                        // the candidate, counting repeats. For example, previous RAT and candidate
                        // TARE: T, A and R are each removed, so TARE fits.
                        List<string> lettreEnCopie = new List<string>();
                        for (int i = 0; i < copieListMot[indiceChoisit].word.Length; i++)
                        {
                            lettreEnCopie.Add(copieListMot[indiceChoisit].word[i].ToString());
                        }

                        for (int i = 0; i < motLettreDejaAtrouve.Length; i++)
                        {
                            int indexLettre = lettreEnCopie.IndexOf(motLettreDejaAtrouve[i].ToString());
                            if (indexLettre == -1)
                            {
                                estCompatible = false;
                                break;
                            }
                            else
                                lettreEnCopie.RemoveAt(indexLettre);
                        }

                        if (estCompatible == true)
                        {
                            // From the third word on, a candidate that merely extends the previous
                            // word is refused; after RAT, RATE is refused while TARE is kept.
                            if (listMotsAtrouve.Count < 2 || (copieListMot[indiceChoisit].word.StartsWith(motLettreDejaAtrouve) == false))//Eviter les suites de mots comme ENS et ENSE.
                            {
                                listMotsAtrouve.Add(copieListMot[indiceChoisit]);
                                FonctionDebug.Log("Mot " + (listMotsAtrouve.Count + 1) + " lettres : " + listMotsAtrouve[listMotsAtrouve.Count - 1].word + " / d : " + listMotsAtrouve[listMotsAtrouve.Count - 1].def);
                                break;
                            }
                        }

                        // A rejected candidate is removed, so the inner loop ends once the group
                        // holds no untried word.
                        copieListMot.RemoveAt(indiceChoisit);
                    }
                    else
                    {
                        copieListMot.RemoveAt(indiceChoisit);
                    }
                }
                // If no candidate was added, the last word is still the previous one. It is marked
                // as a dead end and removed, and the chain steps back by one; from a single word
                // this empties the list and a new first word is drawn.
                if (motLettreDejaAtrouve == listMotsAtrouve[listMotsAtrouve.Count - 1].word)
                {
                    //Mot problematique, pas de suite trouvable
                    listMotSansSuitePossible.Add(motLettreDejaAtrouve);
                    listMotsAtrouve.RemoveAt(listMotsAtrouve.Count - 1);
                }
            }
        }

        //Afficher les mots trouve
        if (incrementTentativeMAX < nbTentativeMAX)
        {
            for (int i = 0; i < listMotsAtrouve.Count; i++)
            {
                GameObject localAfficheurMot = Instantiate(afficheurMot, supportAfficheurMot.transform);
                localAfficheurMot.SetActive(true);
                listAfficheurMot.Add(localAfficheurMot.GetComponent<AfficheurMotEscalier>());
                // Each new display is registered with the colour script so colour scheme changes
                // reach it.
                scriptCouleurGazette.listObjetsModifCouleur.Add(localAfficheurMot.GetComponent<SousObjetMiseAuxCouleursGazette>());
                if (i == 0)
                {
                    // The first word gets no added letter and is shown uncovered.
                    listAfficheurMot[0].init("", FonctionGeneral.majusculeSansAccents(listMotsAtrouve[i].word), true);
                }
                else
                {
                    string motPrecedent = FonctionGeneral.majusculeSansAccents(listMotsAtrouve[i - 1].word);
                    string motATrouve = FonctionGeneral.majusculeSansAccents(listMotsAtrouve[i].word);
                    List<string> lettreEnCopie = new List<string>();
                    string lettreAjoute = "";
                    for (int j = 0; j < motPrecedent.Length; j++)
                    {
                        lettreEnCopie.Add(motPrecedent[j].ToString());
                    }
                    // Finds the added letter after uppercasing without accents: previous RAT and
                    // word TARE remove T, A and R, and then E is not found, so E is the added
                    // letter.
                    for (int j = 0; j < motATrouve.Length; j++)
                    {
                        int indexLettre = lettreEnCopie.IndexOf(motATrouve[j].ToString());
                        if (indexLettre == -1)
                        {
                            lettreAjoute = motATrouve[j].ToString();
                            break;
                        }
                        else
                            lettreEnCopie.RemoveAt(indexLettre);
                    }
                    listAfficheurMot[listAfficheurMot.Count - 1].init(lettreAjoute, FonctionGeneral.majusculeSansAccents(listMotsAtrouve[i].word), false);
                }
            }
        }
    }

    public void decouvrirEscalier()
    {
        for(int i = 0; i < listAfficheurMot.Count; i++)
        {
            listAfficheurMot[i].decouvrirMot();
        }
        affichageConsigne.SetActive(false);
    }

    public void recouvrirEscalier()
    {
        // Starts at 1 so the first word, given to the player as a start, stays visible.
        for (int i = 1; i < listAfficheurMot.Count; i++)
        {
            listAfficheurMot[i].recouvrirMot();
        }
        affichageConsigne.SetActive(true);
    }

    public void clicSuivant()
    {
        // Reloading the scene runs Start again and builds a new staircase with the dictionary
        // already in memory.
        SceneControllerLauncher.loadByName("QuestionEscalierMots");
    }

    public void clicGenererImageEscalier()
    {
        StartCoroutine(genererImagesEscalier());
    }

    private IEnumerator genererImagesEscalier()
    {
        // Static counter, so each generation in this run writes new file names.
        numeroEscalierMots++;
        if (!System.IO.Directory.Exists(InfoGeneral.repertoireLauncher + nomDossierEscalierMots))
        {
            System.IO.Directory.CreateDirectory(InfoGeneral.repertoireLauncher + nomDossierEscalierMots);
        }
        // Buttons are hidden so they are not in the captures; each yield lets a frame render
        // before or after a capture.
        boutonGenererImageEsaclierMots.SetActive(false);
        boutonSuivant.SetActive(false);
        scriptCouleurGazette.mettreAuxCouleursOblera();
        yield return null;
        // Four images are written: the puzzle and its solution in the first colour scheme, then
        // the puzzle and its solution in the second.
        ScreenCapture.CaptureScreenshot(InfoGeneral.repertoireLauncher + "/EscalierMots/EscalierOblera" + numeroEscalierMots.ToString() + ".jpg", 1);
        yield return null;
        decouvrirEscalier();
        boutonSuivant.SetActive(false);
        yield return null;
        ScreenCapture.CaptureScreenshot(InfoGeneral.repertoireLauncher + "/EscalierMots/EscalierOblera" + numeroEscalierMots.ToString() + "Correction.jpg", 1);
        yield return null;
        recouvrirEscalier();
        scriptCouleurGazette.mettreAuxCouleursGazettePelradex();
        boutonSuivant.SetActive(false);
        yield return null;
        ScreenCapture.CaptureScreenshot(InfoGeneral.repertoireLauncher + "/EscalierMots/EscalierPelradex" + numeroEscalierMots.ToString() + ".jpg", 1);
        yield return null;
        decouvrirEscalier();
        boutonSuivant.SetActive(false);
        yield return null;
        ScreenCapture.CaptureScreenshot(InfoGeneral.repertoireLauncher + "/EscalierMots/EscalierPelradex" + numeroEscalierMots.ToString() + "Correction.jpg", 1);
        yield return null;
        // Only the next button is shown again; the generate button stays hidden until the scene is
        // reloaded.
        boutonSuivant.SetActive(true);
    }
}
