/*
 * Checks and reads remote files for the rest of the program: testerSiFichierExist is a coroutine
 * that leaves its answer in a field, while fichierExist and getNbByteURL send blocking HEAD
 * requests. Both blocking methods replace the process-wide certificate callback before sending.
 * fichierExist alone routes through the proxy built from proxyChoisi and portChoisi.
 * GenererNomDePieceJointe builds local attachment names, and readFileFtp downloads a file over
 * FTP.
 */
using UnityEngine;
using System.Collections;
using System.Net;
using System.IO;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Net.Cache;
using System;
using UnityEngine.Networking;

public class FonctionServeur : MonoBehaviour {

    /// <summary>
    /// Used only by getNbByteURL, which resets both at its start and end; the cache policy makes
    /// its HEAD requests skip any cache.
    /// </summary>
    static HttpWebResponse response=null;
	static HttpWebRequest request=null;
	static HttpRequestCachePolicy noCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);

    /// <summary>
    /// Result of testerSiFichierExist, so callers must read it only after yielding on that
    /// coroutine.
    /// </summary>
    public bool testFichierExist  = false;

    /// <summary>
    /// An empty string means no proxy; the port is added only when a proxy is set.
    /// </summary>
    public static string proxyChoisi = "";
	public static string portChoisi = "";

    // test si un fichier existe
    public IEnumerator testerSiFichierExist(string inCheminFichierServeur)
	{
		// Reset first so a true from an earlier check cannot be read while this request is
		// pending.
		testFichierExist  = false;

		using (UnityWebRequest webRequest = UnityWebRequest.Get(inCheminFichierServeur))
		{
			// Request and wait for the desired page.
            yield return webRequest.SendWebRequest();
            


			// Any non-success outcome, whether a connection failure or an HTTP error status such
			// as 404, counts as a missing file.
			if (webRequest.result != UnityWebRequest.Result.Success)
			{
				Debug.Log(inCheminFichierServeur +"n'existe pas...");
				testFichierExist = false;
            }
			else
			{
				Debug.Log(inCheminFichierServeur +" existe !!!");
				testFichierExist = true;
			}
		}
	}

    // test si un fichier existe
    public static bool fichierExist(string inUrl)
	{

        bool isOk = false;
        string proxyString = "";

        HttpWebResponse response = null;

        WebRequest wrGETURL = WebRequest.Create(inUrl);

        // This callback is global to the process and applies to every later HttpWebRequest; it
        // accepts only certificates with no policy errors.
        ServicePointManager.ServerCertificateValidationCallback =
                    delegate (object Sender, System.Security.Cryptography.X509Certificates.X509Certificate Certificate, System.Security.Cryptography.X509Certificates.X509Chain Chain, System.Net.Security.SslPolicyErrors Errors)
                    {
                        return Errors == System.Net.Security.SslPolicyErrors.None;
                    };

        if (proxyChoisi != "")
        {
            if (portChoisi != "")
            {
                // With proxy "proxy" and port "3128" this gives "proxy:3128/".
                proxyString = proxyChoisi + ":" + portChoisi + "/";
            }
            else
            {
                proxyString = proxyChoisi + "/";
            }
        }
        else
        {
            proxyString = "";
        }

        if (proxyString != "")
        {
            WebProxy myProxy = new WebProxy(proxyString, false);
            wrGETURL.Proxy = myProxy;
        }
        else
        {
            // A null Proxy forces a direct connection and ignores any system proxy.
            wrGETURL.Proxy = null;
        }

        HttpWebRequest request = (HttpWebRequest)wrGETURL;

        // HEAD fetches only the headers, so no file body is downloaded.
        request.Method = "HEAD";

        try
        {
            using (response = (HttpWebResponse)request.GetResponse())
            {
                response.Close();
                isOk = true;
            }
        }
        catch (WebException ex)
        {
            // GetResponse throws WebException on error statuses as well as on network failures, so
            // either case returns false.
            FonctionDebug.Log(ex.ToString());
            return false;
        }
        finally
        {
            if (response != null)
            {
                response.Close();
                isOk = true;


            }
        }

        return isOk;
    }

	// Number of byte in a file
	public static long getNbByteURL(string inUrl)
	{
		response=null;
		request = (HttpWebRequest)WebRequest.Create(inUrl);
		request.CachePolicy  = noCachePolicy ;

		request.Method = "HEAD";

		ServicePointManager.ServerCertificateValidationCallback =
					delegate (object Sender, System.Security.Cryptography.X509Certificates.X509Certificate Certificate, System.Security.Cryptography.X509Certificates.X509Chain Chain, System.Net.Security.SslPolicyErrors Errors)
					{
						return Errors == System.Net.Security.SslPolicyErrors.None;
					};


		long length=0;
		try{
			response = (HttpWebResponse) request.GetResponse();
			// ContentLength is -1 when the server sends no Content-Length header, so callers can
			// get -1 as well as 0.
			if(response.StatusCode != HttpStatusCode.NotFound)
				length = response.ContentLength;
			else
				length  = 0;
			response.Close();
		}
		catch(System.Net.WebException )
		{
			// A failed request reports 0, the same value an empty file gives.
			length  = 0;
			
		}


		request.Abort();
		response=null;
		return length;
	}

    // Prendre le nom d'une url
    public static string GenererNomDePieceJointe(string urlLocale)
    {
        string extensionImageSon = "";

        // gerer l'extension de l'image
        if (urlLocale.Contains(".jpeg") || urlLocale.Contains(".jpg"))
        {
            extensionImageSon = ".jpeg";
        }
        else
        {
            if (urlLocale.Contains(".png"))
            {
                extensionImageSon = ".png";
            }
            else
            {
                if (urlLocale.Contains(".wav"))
                {
                    extensionImageSon = ".wav";
                }
                else
                {
                    if (urlLocale.Contains(".mp3"))
                    {
                        extensionImageSon = ".mp3";
                    }
                }
            }
        }

        string nomFichier = System.DateTime.Now.ToString("ddMMyyyy");
        for (int i = 0; i < 5; i++)
        {
            // The int overload of Random.Range excludes its upper bound, so each of the five
            // digits is from 0 to 8.
            nomFichier = nomFichier + UnityEngine.Random.Range(0, 9);
        }

        // The name is "PJ_", then the eight date digits, the five random digits and the extension.
        nomFichier = "PJ_" + nomFichier + extensionImageSon;

        return nomFichier;
    }

    /// <summary>
    /// On failure null is returned.
    /// </summary>
    public static byte[] readFileFtp(string inLienFtp)
    {
        byte[] response = null;

        using WebClient client = new WebClient();

        // Host, user and password come from environment variables, with fallbacks when they are
        // unset; the path is always under /www/launcher/.
        string lienGetText = "ftp://" + (Environment.GetEnvironmentVariable("HOTE_FTP") ?? "ftp.files-host.example") + "/www/launcher/" + inLienFtp;

        client.Credentials = new System.Net.NetworkCredential(Environment.GetEnvironmentVariable("UTILISATEUR_FTP") ?? "FTP_USER", Environment.GetEnvironmentVariable("MOT_DE_PASSE_FTP") ?? "FTP_PASSWORD");

        try
        {
            response = client.DownloadData(lienGetText);
            Console.WriteLine(System.Text.Encoding.UTF8.GetString(response));
        }
        catch (WebException ex)
        {
            // Only WebException is caught, and response then stays null.
            FonctionDebug.Log(ex.Message);
        }

        return response;
    }

    public static string filtreMauvaisCharNomFichierServeur(string inString)
    {
        return FonctionTexte.filtreMauvaisCharNomFichierServeur(inString);
    }
}
