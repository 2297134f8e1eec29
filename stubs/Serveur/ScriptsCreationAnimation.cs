// Stands in for the server script of activity creation that writes a row and answers with the stored object.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;

public static partial class ServeurStandIn
{
    // The fields of ajouterCaseBDD.php -> the stored OBJET_UNITY, with its ID (a new row's or the replaced one's).
    static string AjouterCaseBDDretourObjet(IFormCollection champs, string dossier)
    {
        lock (verrou)
        {
            AjouterCaseBDD(champs, dossier);
            List<JsonObject> lignes = LireTable(dossier, champs);
            int id = Entier(Champ(champs, "ID"), "ID");
            return ObjetAvecId(lignes.FirstOrDefault(l => (int)l["ID"] == id) ?? lignes.MaxBy(l => (int)l["ID"])).ToJsonString(optionsJson);
        }
    }
}
