/*
 * Checks a question's texts and media captions for spelling through an OpenAI assistant, then
 * walks a moderator through each proposed correction, one per scene load.
 * demandeCorrectionOrthographique sends one request per block text and caption and counts the
 * blocks still pending in nbTexteBlocAcorriger. Each difference found becomes a pair of word
 * snippets stored in the static listErreurQuestionActuelle. Because that list is static, it
 * survives the reload of "PCA_CreationQuestion", and Start then shows its first entry through
 * afficherErreur. Ignoring or applying a correction removes that entry and reloads the scene, so
 * the next entry appears until the list is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

using Newtonsoft.Json.Linq;

public class PCA_CorrecteurOrthographique : MonoBehaviour
{
	public GameObject boutonCorrectionOrthographique;
	public GameObject ensembleVisibleCorrection;
	public TMP_Text affichageTexteErreur;
	public PCA_CreationQuestion scriptCreationQuestion;
	public DialogueModaleLauncher dialog;
	public PopupChargement popupChargement;

	private QuestionEnLigne localQuestionActuelle;
	
	/// <summary>
	/// listBlocConcerne encodes where an entry comes from. The tens digit is 0 for block text, 1
	/// for an image caption and 2 for a video caption. The units digit is 0 for the question, 1 for
	/// the answers, 2 for the hint and 3 for the anecdote; for example, 21 is the caption of a
	/// video in an answer block. Entries are always used and removed from index 0.
	/// </summary>
	private static List<ErreurOrthographeQuestion> listErreurQuestionActuelle = new List<ErreurOrthographeQuestion>(); 

	/// <summary>
	/// Set when any assistant reply yields no corrected text; it is read after all requests finish
	/// to warn that some texts were not verified.
	/// </summary>
	private bool erreurCorrectionFaute;
	/// <summary>
	/// Blocks whose checks are still running: each block counted in
	/// correctionFauteDansListeDataBlock is decremented once in correctionFauteDansDataBlock, and
	/// demandeCorrectionOrthographique polls this until it reaches zero.
	/// </summary>
	private int nbTexteBlocAcorriger;

	private AjouterCaseBDDretourObjet scriptModifElementBibli;

	void Start()
	{
		ensembleVisibleCorrection.SetActive(false);

		if (boutonCorrectionOrthographique != null)
        {
			// Only moderators or team members see pending corrections; for anyone else the button
			// is hidden and no entry is shown, even if some remain.
			if(InfoGeneral.enModeration || AccesAppli.membreEquipePelradex()) 
			{
				if(listErreurQuestionActuelle.Count > 0) 
				{
					afficherErreur(listErreurQuestionActuelle[0]);
				}
			}
			else
            {
				boutonCorrectionOrthographique.SetActive(false);
			}
		}
	}

	void Update()
	{

	}

	/// <summary>
	/// The label first says where the error is, then shows the stored bad and good snippets with
	/// the differing words coloured red and green.
	/// </summary>
	void afficherErreur(ErreurOrthographeQuestion inErreur)
	{
		ensembleVisibleCorrection.SetActive(true);
		affichageTexteErreur.text = "Erreur ";

		
		if(inErreur.listBlocConcerne >= 20) 
		{
			affichageTexteErreur.text += "legende video ";
		}
		else if(inErreur.listBlocConcerne >= 10) 
		{
			affichageTexteErreur.text += "legende image ";
		}
		else 
		{
			affichageTexteErreur.text += "texte ";
		}

		switch(inErreur.listBlocConcerne % 10)
		{
			case 0: 
				// When a usage type is selected, the field name taken from that type replaces the
				// generic block name.
				if(InfoPCA.typeUsageSelectionne != null) 
				{
					affichageTexteErreur.text += " dans " + InfoPCA.typeUsageSelectionne.blocQuestion.nomChamp + " :\n" ;
					
				}
				else 
				{
					affichageTexteErreur.text += " dans question :\n" ;
				}
				break;
			case 1:
				if(InfoPCA.typeUsageSelectionne != null) 
				{
					affichageTexteErreur.text += " dans " + InfoPCA.typeUsageSelectionne.blocReponse.nomChamp + " :\n" ;
				}
				else 
				{
					affichageTexteErreur.text += " dans réponses :\n" ;
				}
				break;
			case 2:
				if(InfoPCA.typeUsageSelectionne != null) 
				{
					affichageTexteErreur.text += " dans " + InfoPCA.typeUsageSelectionne.blocIndice.nomChamp + " :\n" ;
				}
				else 
				{
					affichageTexteErreur.text += " dans indice :\n" ;
				}
				break;
			case 3:
				if(InfoPCA.typeUsageSelectionne != null) 
				{
					affichageTexteErreur.text += " dans " + InfoPCA.typeUsageSelectionne.blocAstuce.nomChamp + " :\n" ;
				}
				else 
				{
					affichageTexteErreur.text += " dans anecdote :\n" ;
				}
				break;
		}

		List<string> listMauvaiseTexteMot = FonctionTexte.decomposerTexteEnListMots(inErreur.mauvaiseTexte);
		List<string> listBonneTexteMot = FonctionTexte.decomposerTexteEnListMots(inErreur.bonTexte);

		// Stays 0 when no word differs within the length of the shorter list.
		int debutDifferenceTexte = 0;
		for(int i = 0 ; i < listMauvaiseTexteMot.Count && i < listBonneTexteMot.Count ; i ++) 
		{
			if(listMauvaiseTexteMot[i] != listBonneTexteMot[i]) 
			{
				debutDifferenceTexte = i;
				break;
			}
		}
		// Becomes the 1-based position from the end of the last differing word, so Count -
		// nbMotFinIdentiqueTexte is that word's index; it stays 1 (the last word) when the scan
		// finds no difference. For "le chat mange la sourie vite" against "le chat mange la souris
		// vite", debutDifferenceTexte is 4 and this value is 2, so only word 4 is coloured in each
		// text.
		int nbMotFinIdentiqueTexte = 1;
		
		for(int j = 1 ; j < listMauvaiseTexteMot.Count && j < listBonneTexteMot.Count ; j ++) 
		{
			if(listMauvaiseTexteMot[listMauvaiseTexteMot.Count - j] != listBonneTexteMot[listBonneTexteMot.Count - j]) 
			{
				nbMotFinIdentiqueTexte = j;
				break;
			}
		}

		string texteComplet1 = "";
		for(int i = 0 ; i < listMauvaiseTexteMot.Count ; i ++) 
		{
			// Both tags require that the start index not pass the end index, so a range that
			// crosses after an insertion or deletion gets neither tag rather than an unmatched
			// one.
			if(i == debutDifferenceTexte && debutDifferenceTexte <= listMauvaiseTexteMot.Count - nbMotFinIdentiqueTexte) 
			{
				texteComplet1 += "<color=#ff0000><b>";
			}
			texteComplet1 += listMauvaiseTexteMot[i];
			if(i != listMauvaiseTexteMot.Count - 1) 
			{
				texteComplet1 += " ";
			}
			if(i == listMauvaiseTexteMot.Count - nbMotFinIdentiqueTexte && debutDifferenceTexte <= listMauvaiseTexteMot.Count - nbMotFinIdentiqueTexte) 
			{
				texteComplet1 += "</b></color>";
			}
		}

		string texteComplet2 = "";
		for(int i = 0 ; i < listBonneTexteMot.Count ; i ++) 
		{
			if(i == debutDifferenceTexte && debutDifferenceTexte <= listBonneTexteMot.Count - nbMotFinIdentiqueTexte) 
			{
				texteComplet2 += "<color=#00ff00><b>";
			}
			texteComplet2 += listBonneTexteMot[i];
			if(i != listBonneTexteMot.Count - 1) 
			{
				texteComplet2 += " ";
			}
			if(i == listBonneTexteMot.Count - nbMotFinIdentiqueTexte && debutDifferenceTexte <= listBonneTexteMot.Count - nbMotFinIdentiqueTexte) 
			{
				texteComplet2 += "</b></color>";
			}
		}

		affichageTexteErreur.text += "Remplacer le texte : \"" + texteComplet1 + "\"";
		affichageTexteErreur.text += " par le texte : \"" + texteComplet2 + "\" ?";
	}  

	/// <summary>
	/// Called before every path that reloads the scene or checks texts: it has the creation script
	/// gather its main fields, then reads InfoPCA.questionEnCreation.
	/// </summary>
	void recupQuestionActuelle()
    {
		scriptCreationQuestion.recupModifChampPrincipaux();
		localQuestionActuelle = InfoPCA.questionEnCreation;
	}

	public void clicIgnorerProbleme() 
	{
		recupQuestionActuelle();

		// The entry is dropped unchanged, and after the reload Start shows the next one, if any.
		// Start shows the panel only while the list has an entry, and this RemoveAt(0) relies on
		// that.
		listErreurQuestionActuelle.RemoveAt(0);

		SceneControllerLauncher.loadByName("PCA_CreationQuestion");
	}

	public void clicCorrigeProbleme() 
	{
		StartCoroutine(traitementCorrectionProbleme());
	}

	IEnumerator traitementCorrectionProbleme() 
	{
		popupChargement.Open();
		// Waiting one frame lets the loading popup appear before the search and the database
		// write.
		yield return null;

		recupQuestionActuelle();

		List<DataBlock> listDataBlockConcerne = new List<DataBlock>();
		// The units digit picks which list of the question to search; any other value leaves the
		// list empty, so nothing is replaced.
		switch(listErreurQuestionActuelle[0].listBlocConcerne % 10)
		{
			case 0: 
				listDataBlockConcerne = localQuestionActuelle.question;
				break;
			case 1:
				listDataBlockConcerne = localQuestionActuelle.reponses;
				break;
			case 2:
				listDataBlockConcerne = localQuestionActuelle.indices;
				break;
			case 3:
				listDataBlockConcerne = localQuestionActuelle.astuce;
				break;
		}

		// Only the first block whose text or caption contains the stored bad snippet is changed,
		// and Replace changes every occurrence inside that one string. If no block contains the
		// snippet, the entry is still removed below.
		for(int i = 0 ; i < listDataBlockConcerne.Count ; i ++) 
		{
			if(listErreurQuestionActuelle[0].listBlocConcerne >= 20) 
			{
				if(listDataBlockConcerne[i].idDonneeVideo != -1) 
				{
					DonneeVideo localDonneeVideo = DonneeVideo.recupDonneeVideoPrecharge(listDataBlockConcerne[i].idDonneeVideo);

					if(localDonneeVideo.legende.Contains(listErreurQuestionActuelle[0].mauvaiseTexte)) 
					{
						// The caption lives in the video record rather than in the block. The
						// changed record is therefore serialised with JsonUtility and written
						// through a new AjouterCaseBDDretourObjet component, and the coroutine
						// waits for the write before going on.
						localDonneeVideo.legende = localDonneeVideo.legende.Replace(listErreurQuestionActuelle[0].mauvaiseTexte, listErreurQuestionActuelle[0].bonTexte);

						scriptModifElementBibli = gameObject.AddComponent<AjouterCaseBDDretourObjet>();
						yield return StartCoroutine(scriptModifElementBibli.ecrireDansBDD("bibliotheque_video", localDonneeVideo.ID, JsonUtility.ToJson(localDonneeVideo), localDonneeVideo.listExtrait.Count, true, true, localDonneeVideo.type, 0));

						break;
					}
				}
			}
			else if(listErreurQuestionActuelle[0].listBlocConcerne >= 10) 
			{
				if(listDataBlockConcerne[i].idDonneeImage != -1) 
				{
					DonneeImage localDonneeImage = DonneeImage.recupDonneeImagePrecharge(listDataBlockConcerne[i].idDonneeImage);

					if(localDonneeImage.legende.Contains(listErreurQuestionActuelle[0].mauvaiseTexte)) 
					{
						localDonneeImage.legende = localDonneeImage.legende.Replace(listErreurQuestionActuelle[0].mauvaiseTexte, listErreurQuestionActuelle[0].bonTexte);

						scriptModifElementBibli = gameObject.AddComponent<AjouterCaseBDDretourObjet>();
						yield return StartCoroutine(scriptModifElementBibli.ecrireDansBDD("bibliotheque_image", localDonneeImage.ID, JsonUtility.ToJson(localDonneeImage), 0, true, true, 0, 0));

						break;
					}
				}
			}
			else 
			{
				// Block text is changed in place on the question's own data block; this branch
				// makes no database write.
				if(listDataBlockConcerne[i].texte.Contains(listErreurQuestionActuelle[0].mauvaiseTexte)) 
				{
					listDataBlockConcerne[i].texte = listDataBlockConcerne[i].texte.Replace(listErreurQuestionActuelle[0].mauvaiseTexte, listErreurQuestionActuelle[0].bonTexte);

					break;
				}
			}
		}

		listErreurQuestionActuelle.RemoveAt(0);
		
		SceneControllerLauncher.loadByName("PCA_CreationQuestion");
	}

	public void clicLancerCorrecteurOrthographique() 
	{
		recupQuestionActuelle();

		StartCoroutine(demandeCorrectionOrthographique());
	}

	IEnumerator demandeCorrectionOrthographique() 
	{
		popupChargement.Open();

		erreurCorrectionFaute = false;
		nbTexteBlocAcorriger = 0;
		// A new check replaces the errors still pending from an earlier one.
		listErreurQuestionActuelle.Clear();
		// Without a usage type, no block has imposed text: every block is checked.
		TypeUsage localTypeUsage = InfoPCA.typeUsageSelectionne ?? new TypeUsage();
		
		// Each call below runs synchronously up to the first yield of its requests, so
		// nbTexteBlocAcorriger already counts every block before the wait begins.
		StartCoroutine(correctionFauteDansListeDataBlock(localQuestionActuelle.question, localTypeUsage.blocQuestion, 0));

		StartCoroutine(correctionFauteDansListeDataBlock(localQuestionActuelle.reponses, localTypeUsage.blocReponse, 1));

		StartCoroutine(correctionFauteDansListeDataBlock(localQuestionActuelle.indices, localTypeUsage.blocIndice, 2));

		StartCoroutine(correctionFauteDansListeDataBlock(localQuestionActuelle.astuce, localTypeUsage.blocAstuce, 3));


		// After one second, the loop polls every half second until all blocks are done or 120
		// seconds have passed since polling began. On a timeout, the scene loads with whatever
		// errors had been found by then.
		yield return new WaitForSeconds(1.0f);

		float tempsAvantTraitement = Time.time;

		while(nbTexteBlocAcorriger > 0 && Time.time < tempsAvantTraitement + 120.0f) 
		{
			yield return new WaitForSeconds(0.5f);
		}



		popupChargement.ClosePanel();

		// A text whose correction could not be read is reported before the question shows.
		if (erreurCorrectionFaute)
		{
			dialog.Open("Certains textes n'ont pas pu être vérifiés.", delegate { SceneControllerLauncher.loadByName("PCA_CreationQuestion"); });
			yield break;
		}
		SceneControllerLauncher.loadByName("PCA_CreationQuestion");
	}

	/// <summary>
	/// A null or empty list, or a block whose usage marks its text as imposed, is skipped without
	/// being counted. Each non-null block is counted and checked in its own coroutine, so all
	/// requests run concurrently.
	/// </summary>
	IEnumerator correctionFauteDansListeDataBlock(List<DataBlock> inListDataBlock, BlocUsage inBlocUsage, int inTypeBlock) 
	{
		if(inListDataBlock != null) 
		{
			if(inListDataBlock.Count > 0) 
			{
				if(inBlocUsage.textImpose == false) 
				{
					for(int i = 0 ; i < inListDataBlock.Count ; i ++) 
					{
						if(inListDataBlock[i] != null) 
						{
							nbTexteBlocAcorriger ++;
							StartCoroutine(correctionFauteDansDataBlock(inListDataBlock[i], inTypeBlock));
						}
					}
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// Checks the block text, then either a video caption under code +20 or an image caption under
	/// code +10. When the video exists and pointeurExtraitVideo is below its extract count, the
	/// image caption is not checked. The counter is decremented on either path.
	/// </summary>
	IEnumerator correctionFauteDansDataBlock(DataBlock inDataBlock, int inTypeBlock) 
	{
		yield return StartCoroutine(correctionTexteSpecifique(inDataBlock.texte, inTypeBlock));

		if(inDataBlock.idDonneeVideo != -1) 
		{
			DonneeVideo localDonneeVideo = DonneeVideo.recupDonneeVideoPrecharge(inDataBlock.idDonneeVideo);

			if(localDonneeVideo != null) 
			{
				if(inDataBlock.pointeurExtraitVideo < localDonneeVideo.listExtrait.Count) 
				{
					yield return StartCoroutine(correctionTexteSpecifique(localDonneeVideo.legende, inTypeBlock + 20));

					nbTexteBlocAcorriger --;

					yield break;
				}
			}
		}
		

		if(inDataBlock.idDonneeImage != -1) 
		{
			DonneeImage localDonneeImage = DonneeImage.recupDonneeImagePrecharge(inDataBlock.idDonneeImage);

			if(localDonneeImage != null) 
			{
				yield return StartCoroutine(correctionTexteSpecifique(localDonneeImage.legende, inTypeBlock + 10));
			}
		}

		nbTexteBlocAcorriger --;
	}

	/// <summary>
	/// Each request gets its own AssistantApiOpenAI component, so concurrent checks read separate
	/// outMessageReponse values. The reply is parsed as JSON holding texteCorrige; a reply that
	/// can't be parsed falls back to a fresh instance.
	/// </summary>
	IEnumerator correctionTexteSpecifique(string inTexte, int inTypeBlock) 
	{
		AssistantApiOpenAI scriptAssistantApiOpenAI = gameObject.AddComponent<AssistantApiOpenAI>();

		yield return StartCoroutine(scriptAssistantApiOpenAI.lancerRequeteAssistant(inTexte, "asst_PLACEHOLDER", false));

		TexteSansFauteOrthographe texteSansFauteOrthographe = new TexteSansFauteOrthographe();

		try
		{
			texteSansFauteOrthographe = JsonUtility.FromJson<TexteSansFauteOrthographe>(scriptAssistantApiOpenAI.outMessageReponse);
		}
		catch
		{
			texteSansFauteOrthographe = new TexteSansFauteOrthographe();
		}

		// An empty corrected text counts as a failed check and only sets the warning flag; any
		// other corrected text is compared with the original.
		if(texteSansFauteOrthographe.texteCorrige != "") 
		{
			FonctionDebug.Log("Lance correction de " + inTexte);

			recupErreurDansListeDataBlock(inTexte, texteSansFauteOrthographe.texteCorrige, inTypeBlock);
		}
		else 
		{
			erreurCorrectionFaute = true;
		}
	}
    
	/// <summary>
	/// Walks both word lists in step. At each mismatch, it resynchronises on the next run of five
	/// equal words and stores the differing zone, with its surrounding words, as one error entry.
	/// One text can yield several entries, and identical texts add none.
	/// </summary>
	void recupErreurDansListeDataBlock(string inTextePossiblementAvecErreur, string inTexteSansErreur, int inTypeListDataBlock) 
	{
		if(inTextePossiblementAvecErreur != inTexteSansErreur) 
		{
			FonctionDebug.Log("Erreur detecte dans " + inTypeListDataBlock.ToString());

			List<string> listMotPossiblementAvecErreur = FonctionTexte.decomposerTexteEnListMots(inTextePossiblementAvecErreur);
			List<string> listMotSansErreur = FonctionTexte.decomposerTexteEnListMots(inTexteSansErreur);

			int debutVerifEntreeBlock = 0;
			int debutVerifSansTropDErreur = 0;

			while (debutVerifEntreeBlock < listMotPossiblementAvecErreur.Count && debutVerifSansTropDErreur < listMotSansErreur.Count)
			{
				if(listMotPossiblementAvecErreur[debutVerifEntreeBlock] != listMotSansErreur[debutVerifSansTropDErreur]) 
				{
					FonctionDebug.Log("Difference sur mot " + listMotPossiblementAvecErreur[debutVerifEntreeBlock]);

					int debutMauvaiseZoneEntreeTxte = debutVerifEntreeBlock;
					int debutMauvaiseZoneSortieTxte = debutVerifSansTropDErreur;

					// Without a resync point, the zone runs to the end of both texts.
					int finMauvaiseZoneEntreeTxte = listMotPossiblementAvecErreur.Count - 1;
					int finMauvaiseZoneSortieTxte = listMotSansErreur.Count - 1;

					// Tries each start in the original against each start in the corrected text,
					// beginning at the current positions; the first pair with five equal
					// consecutive words ends the zone. Window starts stay below Count - 5, so the
					// last word never falls in an anchor, and when five or fewer words remain from
					// the mismatch no resync is found.
					for(; debutVerifEntreeBlock < listMotPossiblementAvecErreur.Count - 5 ; debutVerifEntreeBlock ++) 
					{
						bool bonneZoneTrouve = false;

						for(int j = debutVerifSansTropDErreur ; j < listMotSansErreur.Count - 5 ; j ++) 
						{
							bonneZoneTrouve = true;

							for(int k = 0 ; k < 5 ; k ++) 
							{
								if(listMotPossiblementAvecErreur[debutVerifEntreeBlock + k] != listMotSansErreur[j + k]) 
								{
									bonneZoneTrouve = false;
									break;
								}
							}

							if(bonneZoneTrouve == true) 
							{
								finMauvaiseZoneEntreeTxte = debutVerifEntreeBlock;
								finMauvaiseZoneSortieTxte = j;

								break;
							}
						}
						if(bonneZoneTrouve == true) 
						{
							break;
						}
					}

					ErreurOrthographeQuestion localErreur = new ErreurOrthographeQuestion();

					localErreur.listBlocConcerne = inTypeListDataBlock;

					string texteMauvaisComplet = "";

					// Up to three words before the zone and the words up to anchor + 2 give
					// afficherErreur and the later Contains search some context. For "a b c X e f
					// g h i j k" against "a b c Y e f g h i j k", the mismatch is at 3 and the
					// anchor is found at 4 in both, so words 0 to 6 give "a b c X e f g" and "a b
					// c Y e f g".
					int debutZoneTexteAextraireMauvais = debutMauvaiseZoneEntreeTxte-3;
					if(debutZoneTexteAextraireMauvais < 0) 
					{
						debutZoneTexteAextraireMauvais = 0;
					}

					for(int i = debutZoneTexteAextraireMauvais ; i < finMauvaiseZoneEntreeTxte+3 && i < listMotPossiblementAvecErreur.Count ; i ++) 
					{
						texteMauvaisComplet += listMotPossiblementAvecErreur[i];

						if(i+1 < finMauvaiseZoneEntreeTxte+3 && i+1 < listMotPossiblementAvecErreur.Count) 
						{
							texteMauvaisComplet += " ";
						}
					}

					localErreur.mauvaiseTexte = texteMauvaisComplet;

					string texteCorrigerComplet = "";

					int debutZoneTexteAextraireCorrigee = debutMauvaiseZoneSortieTxte-3;
					if(debutZoneTexteAextraireCorrigee < 0) 
					{
						debutZoneTexteAextraireCorrigee = 0;
					}

					for(int i = debutZoneTexteAextraireCorrigee ; i < finMauvaiseZoneSortieTxte+3 && i < listMotSansErreur.Count ; i ++) 
					{
						texteCorrigerComplet += listMotSansErreur[i];

						if(i+1 < finMauvaiseZoneSortieTxte+3 && i+1 < listMotSansErreur.Count) 
						{
							texteCorrigerComplet += " ";
						}
					}

					localErreur.bonTexte = texteCorrigerComplet;
					
					listErreurQuestionActuelle.Add(localErreur);

					FonctionDebug.Log("Erreur ajoutee a la liste : remplacer \"" + texteMauvaisComplet + "\" par \"" + texteCorrigerComplet + "\"");

					// Scanning resumes after the words already included, at anchor + 3 in each
					// text; when no anchor was found, this passes the end and stops the loop.
					debutVerifEntreeBlock = finMauvaiseZoneEntreeTxte + 3;
					debutVerifSansTropDErreur = finMauvaiseZoneSortieTxte + 3;

				}
				else 
        		{
					// Equal words advance both positions together.
					debutVerifEntreeBlock ++;
					debutVerifSansTropDErreur ++;
				}
			}
		}
	}
}
