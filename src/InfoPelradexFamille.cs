using UnityEngine;

/// <summary>
/// Le portail Pelradex Famille (https://portal.example/), sa propre base.
/// </summary>
public class InfoPelradexFamille : MonoBehaviour
{
    public const string scriptEnregistrementObjetUnityBDD = "scriptFamille/ajoutModifObjetUnityBDD.php";
}
