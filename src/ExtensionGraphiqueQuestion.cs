using System;
using System.Collections.Generic;

/// <summary>
/// Mise en forme graphique d'une question : une extension par bloc affiche, dans l'ordre des blocs.
/// </summary>
[Serializable]
public class ExtensionGraphiqueQuestion
{
    public List<ExtensionGraphiqueDataBlock> listExtensionGraphiqueDataBlock = new List<ExtensionGraphiqueDataBlock>();

    /// <summary>
    /// Extension de la question affichee, null sans mise en forme.
    /// </summary>
    public static ExtensionGraphiqueQuestion extensionActuellementAffiche = null;
}
