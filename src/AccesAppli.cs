using UnityEngine;

/// <summary>
/// Droits de l'utilisateur connecte, deduits de son etablissement.
/// </summary>
public class AccesAppli : MonoBehaviour
{
    /// <summary>
    /// Niveau a partir duquel un etablissement est celui de l'equipe Pelradex.
    /// </summary>
    public const int NIVEAU_EQUIPE_PELRADEX = 10001;

    /// <summary>
    /// Niveau des developpeurs de l'equipe, seuls a pouvoir modifier les etablissements de
    /// l'equipe.
    /// </summary>
    public const int NIVEAU_DEV_PELRADEX = 10002;

    /// <summary>
    /// Lu dans les droits de l'utilisateur connecte, copies de la facturation de son etablissement.
    /// </summary>
    public static bool estDevPelradex()
    {
        return InfoEU.espaceUtilisateur.niveauUtilisateur >= NIVEAU_DEV_PELRADEX;
    }

    /// <summary>
    /// Client de l'espace animation (ou du jukebox) : l'acces est copie de la facturation de
    /// l'etablissement, dont l'engagement ne doit pas etre fini.
    /// </summary>
    public static bool estClientAnimation()
    {
        return InfoEU.espaceUtilisateur.accesAnimation && InfoEU.espaceUtilisateur.etablissementActuel.estClient();
    }

    public static bool estClientJukeBox()
    {
        return InfoEU.espaceUtilisateur.accesJukeBox && InfoEU.espaceUtilisateur.etablissementActuel.estClient();
    }

    public static bool membreEquipePelradex()
    {
        return Etablissement.etablissementActuel != null && Etablissement.etablissementActuel.niveauUtilisateur() >= NIVEAU_EQUIPE_PELRADEX;
    }
}
