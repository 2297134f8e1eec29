// Stands in for the server scripts of usages and big tables: chunked reading, row deletion, old-usage summaries, usage archives.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http;

public static partial class ServeurStandIn
{
    // fields nomTable, idDepart, nbLigne -> the next nbLigne rows whose ID is above idDepart, in ID order.
    static string LectureGrosseTableBDD(IFormCollection champs, string dossier)
    {
        int idDepart = Entier(Champ(champs, "idDepart"), "idDepart"), nbLigne = Entier(Champ(champs, "nbLigne"), "nbLigne");
        if (nbLigne <= 0) throw new RequeteInvalide("nbLigne doit etre positif");
        List<int> ids;
        lock (verrou) ids = LireTable(dossier, champs).Select(l => (int)l["ID"]).Where(id => id > idDepart).OrderBy(id => id).Take(nbLigne).ToList();
        return Lire(champs, dossier, ligne => ids.Contains((int)ligne["ID"]));
    }

    // fields nomTable, ID -> removes the row, "suppression reussie".
    static string SupprimerElementBDD(IFormCollection champs, string dossier)
    {
        int id = Entier(Champ(champs, "ID"), "ID");
        lock (verrou)
        {
            List<JsonObject> lignes = LireTable(dossier, champs);
            if (lignes.RemoveAll(l => (int)l["ID"] == id) == 0) throw new RequeteInvalide("element absent: " + id);
            EcrireTable(dossier, champs, lignes);
            return "suppression reussie";
        }
    }

    // field OBJET_UNITY (an establishment's ListAncienneUtilisation) -> replaces that establishment's row of
    // list_utilisations_anciennes_new_legere or adds one, "ajout reussi".
    static string AjoutModifListAnciennesUtilisations(IFormCollection champs, string dossier)
    {
        JsonObject objet = ObjetJson(champs);
        string idEtablissement = objet["idEtablissement"]?.ToString() ?? throw new RequeteInvalide("idEtablissement manquant");
        IFormCollection table = Table("list_utilisations_anciennes_new_legere");
        lock (verrou)
        {
            objet["ID"] = (int?)LireTable(dossier, table).FirstOrDefault(l => l["OBJET_UNITY"]["idEtablissement"]?.ToString() == idEtablissement)?["ID"] ?? -1;
            EnregistrerObjet(dossier, table, objet, publique: false);
            return "ajout reussi";
        }
    }

    // fields nomTable (archive-utilisation-AAAA), OBJET_UNITY (a usage) -> a row of that archive under the usage's ID, "ajout reussi".
    static string ArchivageUtilisationBDD(IFormCollection champs, string dossier)
    {
        string nomTable = Champ(champs, "nomTable");
        if (!Regex.IsMatch(nomTable, "^archive-utilisation-[0-9]{4}$")) throw new RequeteInvalide("table d'archive invalide: " + nomTable);
        JsonObject objet = ObjetJson(champs);
        int id = (int?)objet["ID"] ?? -1;
        string chemin = Path.Combine(dossier, nomTable + ".json");
        lock (verrou)
        {
            List<JsonObject> lignes = LireTable(chemin);
            if (id <= 0 || lignes.Any(l => (int)l["ID"] == id)) throw new RequeteInvalide("utilisation sans ID ou deja archivee: " + id);
            JsonObject ligne = NouvelleLigne(id, publique: false);
            ligne["OBJET_UNITY"] = objet;
            lignes.Add(ligne);
            EcrireTable(chemin, lignes);
            return "ajout reussi";
        }
    }
}
