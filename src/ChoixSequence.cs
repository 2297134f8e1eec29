/*
 * Builds the sequence choice screen. Once the graphic version is shown, it creates one
 * AfficheurSequence row per sequence of the animation in use and sizes the grid cells from that
 * count. It then loads each row's picture in turn and crops it to the cell, and finally removes
 * the loading popup. Rows are kept in listAfficheurSequence in the same order as listSequences, so
 * row ii shows sequence ii.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChoixSequence : MonoBehaviour
{
    public GameObject afficheurSequence;
    public GameObject supportAfficheurSequence;

    private List<AfficheurSequence> listAfficheurSequence = new List<AfficheurSequence>();

    public RectTransform rectTransformScrollSequence;
    public GridLayoutGroup gridLayoutGroupSequence;

    public DispacheurVersionGraphique dispacheurVersionGraphique;

    private void Awake()
    {
        // The template stays hidden, so each clone has to be activated in affichageSequence.
        afficheurSequence.SetActive(false);
        ChargementEnJeu.resetDonneesPrecedantePartieOuSequence();
        dispacheurVersionGraphique.demandeAttendreFinDeChargementAvantFadeOutPopup();
    }

    private void Start()
    {
        StartCoroutine(init());
    }

    private void Update()
    {

    }

    IEnumerator init()
    {
        yield return StartCoroutine(dispacheurVersionGraphique.attendreAffichageVersionGraphiqueTermine());

        for (int ii = 0; ii < AnimationAutomate.animationActuellementUtilisee.listSequences.Count; ii++)
        {
            affichageSequence(ii);
        }
        // One frame passes after the rows are created and another after the resize, before the
        // cropping uses cellSize.
        yield return null;
        gridLayoutGroupSequence.cellSize = FonctionGraphique.recupRedimensionnementCelluleDansScrollViewVsNbElement(rectTransformScrollSequence, gridLayoutGroupSequence, AnimationAutomate.animationActuellementUtilisee.listSequences.Count, true);

        yield return null;

        for (int ii = 0; ii < listAfficheurSequence.Count; ii++)
        {
            // Pictures load one after another. Cropping uses the cell size set above, so it must
            // come after the resize.
            yield return StartCoroutine(listAfficheurSequence[ii].chargementImageSequence());
            if (listAfficheurSequence[ii].imageSequence.sprite != null)
            {
                FonctionGraphique.cropImageSurFond(gridLayoutGroupSequence.cellSize, listAfficheurSequence[ii].imageSequence);
            }
        }

        dispacheurVersionGraphique.retirerPopupChargement();
    }

    private void affichageSequence(int inPointerSequence)
    {
        GameObject affichageSequenceInstance = Instantiate(afficheurSequence, supportAfficheurSequence.transform);
        affichageSequenceInstance.SetActive(true);
        listAfficheurSequence.Add(affichageSequenceInstance.GetComponent<AfficheurSequence>());
        listAfficheurSequence[listAfficheurSequence.Count - 1].init(inPointerSequence);

    }
}
