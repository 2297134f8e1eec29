/*
 * Lets a moderator set the family-access flag of the establishment held in
 * InfoOM.etablissementEnModeration and save it through Mc_AjoutModifEtablissementBDD. The toggle
 * is read from that establishment at Start and written back only at save time, so the static field
 * must be set before this scene loads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moderation de InfoOM.etablissementEnModeration (nouveau quand son ID est -1) : ses acces, dont
/// Pelradex Famille, et son enregistrement dans la base principale.
/// </summary>
public class OM_ModerationEtablissment : MonoBehaviour
{
    public DialogueModaleLauncher dialog;
    public PopupChargement popupChargement;
    public Toggle clientPelradexFamille;
    public OM_ModificationPelradexFamilleEtablissement modificationPelradexFamille;

    Mc_AjoutModifEtablissementBDD ajoutModifEtablissementBDD;

    void Awake()
    {
        // The sender is added in Awake so that it exists before any save click.
        ajoutModifEtablissementBDD = gameObject.AddComponent<Mc_AjoutModifEtablissementBDD>();
    }

    void Start()
    {
        clientPelradexFamille.isOn = InfoOM.etablissementEnModeration.facturation.accesPelradexFamille;
    }

    public void clicPelradexFamille()
    {
        modificationPelradexFamille.init(this);
    }

    public void clicEnregistrer()
    {
        StartCoroutine(enregistrerEtablissement());
    }

    IEnumerator enregistrerEtablissement()
    {
        popupChargement.Open("Enregistrement de l'établissement...");
        // The toggle is copied into the establishment just before sending, so the posted JSON
        // carries the current choice.
        InfoOM.etablissementEnModeration.facturation.accesPelradexFamille = clientPelradexFamille.isOn;
        yield return StartCoroutine(ajoutModifEtablissementBDD.envoyerAjoutModifEtablissementBDD(InfoOM.etablissementEnModeration, "etablissement"));
        popupChargement.ClosePanel();
        // Success is judged on the shared InfoMC.retourServer, which the sender fills. Any reply
        // other than "modifie" offers a retry, which starts a new save coroutine.
        if (InfoMC.retourServer == "modifie")
        {
            dialog.Open("L'établissement a été enregistré.", delegate { });
        }
        else
        {
            dialog.Open("Impossible d'enregistrer l'établissement.", delegate { clicEnregistrer(); }, "Réessayer", delegate { }, "Annuler");
        }
    }
}
