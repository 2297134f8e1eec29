/// <summary>
/// An enum despite its name, with five members explicitly numbered 0 through 4.
/// </summary>
public enum TypeUsageStruct
{
    QCM = 0,
    OUVERT = 1,
    VRAIFAUX = 2,
    DIAPORAMA = 3,
    LOTO = 4
};
