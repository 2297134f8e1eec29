/// <summary>
/// Variantes reduites des images : "chat.png" a pour variante petite "chat_petite.png".
/// </summary>
public static class OptimisationImage
{
    public const string extensionImagePetite = "_petite";

    /// <summary>
    /// Le nom (ou chemin) avec inExtension avant l'extension du fichier, ou a la fin sans extension.
    /// </summary>
    public static string recupNomImageAvecExtension(string inNomImage, string inExtension)
    {
        int pointExtension = inNomImage.LastIndexOf('.');
        if (pointExtension <= inNomImage.LastIndexOf('/'))
        {
            return inNomImage + inExtension;
        }
        return inNomImage.Substring(0, pointExtension) + inExtension + inNomImage.Substring(pointExtension);
    }
}
