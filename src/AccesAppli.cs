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

    public static bool membreEquipePelradex()
    {
        return Etablissement.etablissementActuel != null && Etablissement.etablissementActuel.niveauUtilisateur() >= NIVEAU_EQUIPE_PELRADEX;
    }
}
