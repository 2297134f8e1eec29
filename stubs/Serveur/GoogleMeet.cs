// Stands in for the Google Meet REST API (meet.googleapis.com, mapped here by the engine stand-in): POST /v2/spaces creates a meeting space, kept in the table google_meet_spaces.
using System;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

public static partial class ServeurStandIn
{
    // The body is a Space; of it only config is read (accessType, entryPointAccess: enum names or numbers). Reply: the new Space.
    static async Task CreationSalleMeet(HttpContext contexte, string dossier)
    {
        if (!HttpMethods.IsPost(contexte.Request.Method)) { contexte.Response.StatusCode = 404; return; }
        JsonObject espace;
        try { espace = await JsonNode.ParseAsync(contexte.Request.Body) as JsonObject; }
        catch (JsonException) { espace = null; }
        JsonNode config = espace?["config"];
        string acces = ValeurEnum(config?["accessType"], "ACCESS_TYPE_UNSPECIFIED", "OPEN", "TRUSTED", "RESTRICTED");
        string entree = ValeurEnum(config?["entryPointAccess"], "ENTRY_POINT_ACCESS_UNSPECIFIED", "ALL", "CREATOR_APP_ONLY");
        if (espace == null || acces == null || entree == null)
        {
            contexte.Response.StatusCode = 400;
            await contexte.Response.WriteAsJsonAsync(new { error = new { code = 400, message = "Invalid JSON payload: a Space is expected", status = "INVALID_ARGUMENT" } });
            return;
        }
        string Lettres(int n) => new string(Enumerable.Range(0, n).Select(_ => (char)('a' + Random.Shared.Next(26))).ToArray());
        string code = Lettres(3) + "-" + Lettres(4) + "-" + Lettres(3);
        var salle = new JsonObject
        {
            ["name"] = "spaces/" + Lettres(12),
            ["meetingUri"] = "https://meet.google.com/" + code,
            ["meetingCode"] = code,
            ["config"] = new JsonObject { ["accessType"] = acces, ["entryPointAccess"] = entree },
        };
        lock (verrou) EnregistrerObjet(dossier, Table("google_meet_spaces"), salle.DeepClone().AsObject(), publique: false);
        contexte.Response.ContentType = "application/json; charset=utf-8";
        await contexte.Response.WriteAsync(salle.ToJsonString(optionsJson));
    }

    // An enum value sent as its name or its number, as its name; null if it is neither.
    static string ValeurEnum(JsonNode valeur, params string[] noms)
    {
        string texte = valeur?.ToString() ?? noms[0];
        if (int.TryParse(texte, out int i)) return i >= 0 && i < noms.Length ? noms[i] : null;
        return noms.Contains(texte) ? texte : null;
    }
}
