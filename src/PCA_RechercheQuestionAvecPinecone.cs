/*
 * Offers a similarity search that finds existing questions from free text and loads them into the
 * animation being built. Awake decides whether the entry button appears, and clicLancerRecherche
 * rejects empty input. The coroutine queries the index through one reused PineconeOperations
 * component, then hands the returned IDs to scriptCreationAnimation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PCA_RechercheQuestionAvecPinecone : MonoBehaviour
{
    public GameObject boutonRechercheAvecIA;
    public GameObject ensembleVisible;
    public InputField entreeRecherche;
    public PCA_CreationAnimation scriptCreationAnimation;

    private PineconeOperations pineconeOp;
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;
    private void Awake()
    {
        ensembleVisible.SetActive(false);
        boutonRechercheAvecIA.SetActive(false);

        // The button appears only for team members or in moderation mode, and only for the form
        // whose ID equals ID_FORMULAIRE_QUIZZ_EQUIPE_PELRADEX; InfoPCA.formulaireChoisi must be
        // set before Awake runs.
        if (AccesAppli.membreEquipePelradex() || InfoGeneral.enModeration)
        {
            if (InfoPCA.formulaireChoisi.ID == FormulaireJeu.ID_FORMULAIRE_QUIZZ_EQUIPE_PELRADEX)
            {
                boutonRechercheAvecIA.SetActive(true);
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void clicOuvrirRechercheAvecIA()
    {
        ensembleVisible.SetActive(true);
        entreeRecherche.text = "";
    }

    public void clicLancerRecherche()
    {
        if(FonctionTexte.isTexteVide(entreeRecherche.text))
        {
            dialog.Open("Recherche vide...", () => { });
            return;
        }

        StartCoroutine(lancerRechercheAvecPinecone());
    }

    IEnumerator lancerRechercheAvecPinecone()
    {
        // Created on the first search and reused for later ones.
        if (pineconeOp == null)
        {
            pineconeOp = gameObject.AddComponent<PineconeOperations>();
        }
        popupChargement.Open("Recherche en cours...");
        // Passes 20 as the result count and filters by the current sequence's usage types.
        yield return StartCoroutine(pineconeOp.QuerySimilarVectorsWithTexte(entreeRecherche.text, 20, "https://question-index.example",InfoPCA.sequenceUtilisee.typesUsages));
        // With no IDs nothing is loaded, but the popup below still closes.
        if (pineconeOp.listIDrecupere.Count > 0)
        {
            yield return StartCoroutine(scriptCreationAnimation.chargementEtAffichageQuestions(pineconeOp.listIDrecupere));
        }
        popupChargement.ClosePanel();
    }
}
