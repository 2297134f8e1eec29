using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Passe tous ses objets aux couleurs d'Oblera ou de la Gazette Pelradex.
/// </summary>
public class ObjetMiseAuxCouleursGazette : MonoBehaviour
{
    public List<SousObjetMiseAuxCouleursGazette> listObjetsModifCouleur = new List<SousObjetMiseAuxCouleursGazette>();

    public void mettreAuxCouleursOblera()
    {
        for (int i = 0; i < listObjetsModifCouleur.Count; i++)
        {
            listObjetsModifCouleur[i].mettreAuxCouleursOblera();
        }
    }

    public void mettreAuxCouleursGazettePelradex()
    {
        for (int i = 0; i < listObjetsModifCouleur.Count; i++)
        {
            listObjetsModifCouleur[i].mettreAuxCouleursGazettePelradex();
        }
    }
}
