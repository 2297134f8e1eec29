// Stands in for the application's server PHP scripts over its database: starts the stand-in (--urls URL --donnees DIR) and waits.
using System;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;

public static class Program
{
    public static int Main(string[] args)
    {
        string url = "http://127.0.0.1:5123";
        string dossier = Path.Combine(Path.GetTempPath(), "serveur-standin-" + Guid.NewGuid().ToString("N"));
        for (int i = 0; i < args.Length; i += 2)
        {
            if (i + 1 < args.Length && args[i] == "--urls") url = args[i + 1];
            else if (i + 1 < args.Length && args[i] == "--donnees") dossier = args[i + 1];
            else { Console.Error.WriteLine("usage: Serveur [--urls http://127.0.0.1:PORT] [--donnees DOSSIER]"); return 2; }
        }
        WebApplication app = ServeurStandIn.Demarrer(dossier, url);
        Console.WriteLine("Serveur stand-in: " + ServeurStandIn.Adresse(app) + " donnees: " + Path.GetFullPath(dossier));
        app.WaitForShutdown();
        return 0;
    }
}
