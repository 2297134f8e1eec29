using UnityEngine;

/// <summary>
/// Lecteur du son des blocs : un seul son a la fois, entre une seconde de debut et de fin (0 : tout
/// le son).
/// </summary>
public class DiffuseurSonAppli : MonoBehaviour
{
    public AudioSource audioSource;
    public GameObject lecteur;

    /// <summary>
    /// Son en cours (idDonneeSon du bloc), -1 sans son.
    /// </summary>
    public int idSonEnCours = -1;
    public float finSeconde = 0;

    public void lancerSons(DataBlock inDataBlock, bool inLancerToutDeSuite, bool inAfficherLecteur, float inDebutSeconde, float inFinSeconde)
    {
        idSonEnCours = inDataBlock.idDonneeSon;
        audioSource.time = inDebutSeconde;
        finSeconde = inFinSeconde;
        lecteur.SetActive(inAfficherLecteur);
        if (inLancerToutDeSuite)
        {
            audioSource.Play();
        }
    }

    /// <summary>
    /// Arrete le son; plus aucun bloc n'est marque comme en train de jouer.
    /// </summary>
    public void clicBoutonArret()
    {
        audioSource.Stop();
        idSonEnCours = -1;
        for (int i = 0; i < AfficheurBlocImageSon.listToutAfficheurBlocImageSon.Count; i++)
        {
            if (AfficheurBlocImageSon.listToutAfficheurBlocImageSon[i] != null)
            {
                AfficheurBlocImageSon.listToutAfficheurBlocImageSon[i].desactiveFlagSon();
            }
        }
    }

    /// <summary>
    /// Libere la memoire des sons charges.
    /// </summary>
    public static void nettoyageMemoireClip()
    {
        Resources.UnloadUnusedAssets();
    }
}
