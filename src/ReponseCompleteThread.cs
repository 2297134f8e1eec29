using System.Collections.Generic;

/// <summary>
/// Réponse de la liste des messages d'un thread, le plus récent en premier.
/// </summary>
[System.Serializable]
public class ReponseCompleteThread
{
    public List<DataReponseThread> data = new List<DataReponseThread>();
}
