// Stands in for the server scripts of ratings and comments (note_commentaire, an animation's average) and of the catalogue reading.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;

public static partial class ServeurStandIn
{
    // fields nomTable, listIdUser ("3" or "3,5") -> the comments written by those users.
    static string LireCommentaireVsListIdUser(IFormCollection champs, string dossier)
    {
        HashSet<string> ids = Entiers(champs, "listIdUser").Select(id => id.ToString()).ToHashSet();
        return Lire(champs, dossier, ligne => ids.Contains(ligne["OBJET_UNITY"]["idEditeur"]?.ToString()));
    }

    // fields nomTable, ID (-1: a new comment), OBJET_UNITY, idEditeur, note, idAnimation, versionAnimation, actif -> the comment's ID.
    static string AjoutModifierCommentaireNote(IFormCollection champs, string dossier)
    {
        JsonObject objet = ObjetJson(champs);
        objet["ID"] = Entier(Champ(champs, "ID"), "ID");
        lock (verrou)
            return EnregistrerObjet(dossier, champs, objet, l =>
            {
                l["version"] = Entier(Champ(champs, "versionAnimation"), "versionAnimation");
                l["actif"] = Booleen(champs, "actif");
            }, publique: false).ToString();
    }

    // fields nomTable, ID (the animation), ancienneNote, nouvelleNote (-1: none) -> the animation's noteMoyenne and nbNote follow, "MAJ reussi!".
    static string ModifierNoteAnimation(IFormCollection champs, string dossier)
    {
        int id = Entier(Champ(champs, "ID"), "ID");
        int ancienne = Entier(Champ(champs, "ancienneNote"), "ancienneNote"), nouvelle = Entier(Champ(champs, "nouvelleNote"), "nouvelleNote");
        lock (verrou)
        {
            List<JsonObject> lignes = LireTable(dossier, champs);
            JsonObject objet = LigneVsId(lignes, id)["OBJET_UNITY"].AsObject();
            int nb = (int?)objet["nbNote"] ?? 0;
            double somme = ((double?)objet["noteMoyenne"] ?? 0) * nb;
            if (ancienne > 0) { somme -= ancienne; nb--; }
            if (nouvelle > 0) { somme += nouvelle; nb++; }
            objet["nbNote"] = nb;
            objet["noteMoyenne"] = nb > 0 ? somme / nb : 0;
            EcrireTable(dossier, champs, lignes);
            return "MAJ reussi!";
        }
    }

    // fields nomTable, limiterAcces, niveauUtilisateur (identifiant, utiliserLike, idSession accepted) -> the catalogue: the public
    // animations (etatModeration 10 or 12), only those of the user's level or below when limiterAcces is "1".
    static string LectureAnimationCatalogue(IFormCollection champs, string dossier)
    {
        bool limiter = Champ(champs, "limiterAcces") == "1";
        int niveau = Entier(Champ(champs, "niveauUtilisateur", "0"), "niveauUtilisateur");
        return Lire(champs, dossier, ligne => ((int?)ligne["OBJET_UNITY"]["etatModeration"] ?? 0) is 10 or 12 && (!limiter || (int)ligne["niveauUtilisateur"] <= niveau));
    }
}
