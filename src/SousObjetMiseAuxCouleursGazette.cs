using UnityEngine;

/// <summary>
/// Un objet colore selon le theme : Oblera ou la Gazette Pelradex (couleurs choisies dans la
/// scene).
/// </summary>
public class SousObjetMiseAuxCouleursGazette : MonoBehaviour
{
    public Color couleurOblera = Color.white;
    public Color couleurGazettePelradex = Color.white;

    public void mettreAuxCouleursOblera()
    {
        FonctionGraphique.modifCouleurImageObjetEtEnfant(gameObject, couleurOblera);
    }

    public void mettreAuxCouleursGazettePelradex()
    {
        FonctionGraphique.modifCouleurImageObjetEtEnfant(gameObject, couleurGazettePelradex);
    }
}
