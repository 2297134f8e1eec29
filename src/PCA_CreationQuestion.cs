using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Editeur de la question InfoPCA.questionEnCreation : un champ et un cadre video par bloc (question,
/// reponses, indices puis astuce, numerotes dans cet ordre), avec le correcteur orthographique.
/// </summary>
public class PCA_CreationQuestion : MonoBehaviour
{
    /// <summary>
    /// ID du type d'usage choisi pour la question; -1 : le premier de la sequence utilisee.
    /// </summary>
    public static int localTypeUsageSelectionne = -1;

    public GameObject afficheurDataBlock;
    public GameObject supportDataBlock;
    public PCA_CorrecteurOrthographique correcteurOrthographique;
    public DialogueModaleLauncher dialog;

    private List<DataBlock> listDataBlock = new List<DataBlock>();
    private List<BlocUsage> listBlocUsage = new List<BlocUsage>();
    private List<GameObject> listAfficheurDataBlock = new List<GameObject>();

    void Awake()
    {
        afficheurDataBlock.SetActive(false);
    }

    void Start()
    {
        int idTypeUsage = localTypeUsageSelectionne != -1 ? localTypeUsageSelectionne : InfoPCA.sequenceUtilisee.typesUsages[0];
        InfoPCA.typeUsageSelectionne = TypeUsage.recupTypeUsageAvecId(idTypeUsage, InfoPCA.listTypeUsage) ?? new TypeUsage { ID = idTypeUsage };

        ajouterBlocs(InfoPCA.questionEnCreation.question, InfoPCA.typeUsageSelectionne.blocQuestion);
        ajouterBlocs(InfoPCA.questionEnCreation.reponses, InfoPCA.typeUsageSelectionne.blocReponse);
        ajouterBlocs(InfoPCA.questionEnCreation.indices, InfoPCA.typeUsageSelectionne.blocIndice);
        ajouterBlocs(InfoPCA.questionEnCreation.astuce, InfoPCA.typeUsageSelectionne.blocAstuce);
        for (int i = 0; i < listDataBlock.Count; i++)
        {
            GameObject localAfficheur = Instantiate(afficheurDataBlock, supportDataBlock.transform);
            localAfficheur.SetActive(true);
            localAfficheur.GetComponent<InputField>().text = listDataBlock[i].texte;
            localAfficheur.GetComponent<PCA_AjoutVideo>().init(listBlocUsage[i], listDataBlock[i], i);
            listAfficheurDataBlock.Add(localAfficheur);
        }

        // Back from the video library with a video chosen for block numDataBlocSurTotal.
        if (PCA_AjoutVideo.idVideoChoisi != -1)
        {
            listAfficheurDataBlock[BV_BibliothequeVideo.numDataBlocSurTotal].GetComponent<PCA_AjoutVideo>().ajouterVideoSurDataBlock(PCA_AjoutVideo.idVideoChoisi);
        }
        PCA_AjoutVideo.idVideoChoisi = -1;
        BV_BibliothequeVideo.numDataBlocSurTotal = -1;
    }

    void ajouterBlocs(List<DataBlock> inListDataBlock, BlocUsage inBlocUsage)
    {
        for (int i = 0; i < inListDataBlock.Count; i++)
        {
            listDataBlock.Add(inListDataBlock[i]);
            listBlocUsage.Add(inBlocUsage);
        }
    }

    /// <summary>
    /// Reporte les textes des champs et les videos des cadres dans InfoPCA.questionEnCreation.
    /// </summary>
    public void recupModifChampPrincipaux()
    {
        for (int i = 0; i < listAfficheurDataBlock.Count; i++)
        {
            listDataBlock[i].texte = listAfficheurDataBlock[i].GetComponent<InputField>().text;
            if (listBlocUsage[i].videoPossible)
            {
                listDataBlock[i].idDonneeVideo = listAfficheurDataBlock[i].GetComponent<PCA_AjoutVideo>().recupIdVideoChoisi();
            }
        }
    }
}
