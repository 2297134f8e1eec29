using System;
using System.Collections.Generic;

/// <summary>
/// Tirage du loto de la sequence en cours (AnimationAutomate.infoLotoLotoClas) : les boules tirees,
/// numerotees par la place de leur question dans la sequence a partir de 1, et pour le loto
/// classique les cartons de chaque resident et leurs gains.
/// </summary>
[Serializable]
public class InfoLotoLotoClas
{
    public List<int> listBallDrawned = new List<int>();
    public int ballDrawn = -1;

    /// <summary>
    /// Nom du resident de chaque numero de carton.
    /// </summary>
    public Dictionary<int, string> nameCarton = new Dictionary<int, string>();

    // numeros des cartons gagnants
    public List<int> quineWinList = new List<int>();
    public List<int> doubleQuineWinList = new List<int>();
    public List<int> cartonPleinWinList = new List<int>();

    /// <summary>
    /// Loto classique (avec cartons) : le formulaire de l'animation en cours est un loto autre que
    /// le loto musical.
    /// </summary>
    public bool checkLotoClassique()
    {
        AnimationAutomate localAnimation = AnimationAutomate.animationActuellementUtilisee;
        if (localAnimation == null || localAnimation.idFormulaire == FormulaireJeu.ID_FORMULAIRE_LOTO_MUSICALE)
        {
            return false;
        }
        ModuleJeu localModule = ModuleJeu.recupModulePrechargeVsIdFormulaire(localAnimation.idFormulaire);
        return localModule != null && localModule.ID == ModuleJeu.idModuleLoto;
    }
}
