// Stands in for the outside FTP file host: a tiny FTP server on 127.0.0.1 over a folder, for the commands .NET's FTP client sends to download a file (USER, PASS, PWD, TYPE, PASV, RETR, QUIT).
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

public static class FtpStandIn
{
    /// <summary>Starts serving the folder; returns "127.0.0.1:PORT". Any user and password are accepted.</summary>
    public static string Demarrer(string dossier)
    {
        var ecoute = new TcpListener(IPAddress.Loopback, 0);
        ecoute.Start();
        Task.Run(async () => { while (true) { TcpClient client = await ecoute.AcceptTcpClientAsync(); _ = Task.Run(() => Session(client, Path.GetFullPath(dossier))); } });
        return "127.0.0.1:" + ((IPEndPoint)ecoute.LocalEndpoint).Port;
    }

    static async Task Session(TcpClient client, string dossier)
    {
        using (client)
        using (var lecteur = new StreamReader(client.GetStream()))
        using (var ecrivain = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
        {
            TcpListener donnees = null;
            await ecrivain.WriteLineAsync("220 FTP stand-in");
            for (string ligne; (ligne = await lecteur.ReadLineAsync()) != null;)
            {
                string commande = ligne.Split(' ')[0].ToUpperInvariant(), argument = ligne.Length > commande.Length ? ligne.Substring(commande.Length + 1) : "";
                string local = Path.GetFullPath(Path.Combine(dossier, argument.TrimStart('/')));
                switch (commande)
                {
                    case "USER": await ecrivain.WriteLineAsync("331 mot de passe ?"); break;
                    case "PASS": await ecrivain.WriteLineAsync("230 connecte"); break;
                    case "PWD": await ecrivain.WriteLineAsync("257 \"/\""); break;
                    // Any TYPE is accepted and ignored, and RETR always sends the raw file bytes.
                    // A standard FTP server in ASCII type would convert line endings.
                    case "TYPE": await ecrivain.WriteLineAsync("200 ok"); break;
                    case "PASV":
                        donnees = new TcpListener(IPAddress.Loopback, 0);
                        donnees.Start();
                        int port = ((IPEndPoint)donnees.LocalEndpoint).Port;
                        await ecrivain.WriteLineAsync("227 Entering Passive Mode (127,0,0,1," + port / 256 + "," + port % 256 + ")");
                        break;
                    case "RETR" when donnees != null && File.Exists(local) && local.StartsWith(dossier):
                        await ecrivain.WriteLineAsync("150 envoi");
                        using (TcpClient connexion = await donnees.AcceptTcpClientAsync())
                            await connexion.GetStream().WriteAsync(await File.ReadAllBytesAsync(local));
                        donnees.Stop();
                        donnees = null;
                        await ecrivain.WriteLineAsync("226 fini");
                        break;
                    case "QUIT": await ecrivain.WriteLineAsync("221 au revoir"); return;
                    case "RETR": await ecrivain.WriteLineAsync("550 introuvable: " + argument); break;
                    // Every command not listed here, including CWD, LIST, SIZE and STOR, gets 502,
                    // whereas a real FTP server supports them.
                    default: await ecrivain.WriteLineAsync("502 non gere: " + commande); break;
                }
            }
        }
    }
}
