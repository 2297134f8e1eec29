using System;

/// <summary>
/// Mise en forme d'un bloc affiche : placement du bloc, du texte, de l'image et des pictos son, et
/// numeros (-1 : aucun) du fond, des couleurs, de la typo, du masque et des pictos dans la version
/// graphique.
/// </summary>
[Serializable]
public class ExtensionGraphiqueDataBlock
{
    public MiseEnPageExtensionGraphique miseEnPageBlocEntier = new MiseEnPageExtensionGraphique();
    public MiseEnPageExtensionGraphique miseEnPageTexte = new MiseEnPageExtensionGraphique();
    public MiseEnPageExtensionGraphique miseEnPageImage = new MiseEnPageExtensionGraphique();
    public MiseEnPageExtensionGraphique miseEnPagePictoSon = new MiseEnPageExtensionGraphique();

    public int pointerFondBlocEntier = -1;
    public int pointerCouleurFondBlocEntier = -1;
    /// <summary>
    /// Taille maximale du texte, 0 : celle du bloc.
    /// </summary>
    public int tailleTexteMAX = 0;
    public int pointerCouleurTexte = -1;
    public int pointerTypo = -1;
    public int pointerMaskSurImage = -1;
    public int pointerPictosSon = -1;
}
