/// <summary>
/// Une faute trouvee par le correcteur : listBlocConcerne = source (0 texte, 10 legende image,
/// 20 legende video) + liste de blocs (0 question, 1 reponses, 2 indice, 3 astuce).
/// </summary>
public class ErreurOrthographeQuestion
{
    public int listBlocConcerne = 0;
    public string mauvaiseTexte = "";
    public string bonTexte = "";
}
