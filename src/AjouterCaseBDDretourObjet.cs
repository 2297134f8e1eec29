using UnityEngine;

/**
*       AjouterCaseBDDretourObjet
*   Comme AjouterCaseBDD, mais le serveur repond avec l'objet enregistre (avec son ID)
*/

public class AjouterCaseBDDretourObjet : AjouterCaseBDD
{
    public AjouterCaseBDDretourObjet()
    {
        nomScript = "scriptCommun/ajouterCaseBDDretourObjet.php";
    }

    /// <summary>
    /// L'objet enregistre, lu dans le retour du serveur (default si le retour n'en est pas un).
    /// </summary>
    public T recupObjet<T>()
    {
        try
        {
            return JsonUtility.FromJson<T>(retourPhp);
        }
        catch (System.Exception)
        {
            return default(T);
        }
    }
}
