using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;

public class Cryptage : MonoBehaviour
{
    public static byte[] Key = new byte[32];
    public static byte[] IV = new byte[16];

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Uses Rijndael with the defaults of Rijndael.Create. Key and IV must have sizes the algorithm
    /// accepts, such as the 32 and 16 bytes of the static fields, or setting them throws.
    /// </summary>
    public static byte[] EncryptStringToBytes(string plainText, byte[] Key, byte[] IV)
    {
        // Empty plaintext is rejected like null, with ArgumentNullException.
        byte[] encrypted;
        // Check arguments.
        if (plainText == null || plainText.Length <= 0)
            throw new ArgumentNullException("plainText");
        if (Key == null || Key.Length == 0)
            throw new ArgumentNullException("Key");
        if (IV == null || IV.Length == 0)
            throw new ArgumentNullException("IV");

        // Create an instance of the Rijndael class.
        using (Rijndael rijAlg = Rijndael.Create())
        {
            // Set the key and IV Values
            rijAlg.Key = Key;
            rijAlg.IV = IV;

            // Create an encryptor to perform the stream transform.
            ICryptoTransform encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);

            // Create the streams used for encryption.
            using (MemoryStream msEncrypt = new MemoryStream())
            {
                using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                    using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                    {
                        swEncrypt.Write(plainText);
                    }
                    // The array is read only after the StreamWriter is disposed. Disposing flushes
                    // the last padded block into msEncrypt; reading earlier would lose it.
                    encrypted = msEncrypt.ToArray();
                }
            }
        }

        // Return the encrypted bytes from the memory stream. 
        return encrypted;
    }

    /// <summary>
    /// Reverses EncryptStringToBytes and needs the same Key and IV. A wrong key or altered bytes
    /// usually fail the padding check with a CryptographicException.
    /// </summary>
    public static string DecryptStringFromBytes(byte[] cipherText, byte[] Key, byte[] IV)
    {
        // Check arguments.
        if (cipherText == null || cipherText.Length == 0)
            throw new ArgumentNullException("cipherText");
        if (Key == null || Key.Length == 0)
            throw new ArgumentNullException("Key");
        if (IV == null || IV.Length == 0)
            throw new ArgumentNullException("IV");

        // Declare the string used to hold
        // the decrypted text.
        string plaintext = null;

        // Create an instance of the Rijndael class.
        using (Rijndael rijAlg = Rijndael.Create())
        {
            // Set the key and IV Values
            rijAlg.Key = Key;
            rijAlg.IV = IV;

            // Create a decrytor to perform the stream transform.
            ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

            // Create the streams used for decryption.
            using (MemoryStream msDecrypt = new MemoryStream(cipherText))
            {
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                {
                    using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                    {

                        // Read the decrypted bytes from the decrypting stream
                        // and place them in a string.
                        plaintext = srDecrypt.ReadToEnd();
                    }

                }
            }

        }

        return plaintext;

    }
    /// <summary>
    /// Returns the first IPv4 address of this host, or an empty string when none is listed. IPv6
    /// addresses are skipped.
    /// </summary>
    public static string GetLocalIPAddress()
    {
        var host = Dns.GetHostEntry(Dns.GetHostName());
        foreach (var ip in host.AddressList)
        {
            if (ip.AddressFamily == AddressFamily.InterNetwork)
            {
                return ip.ToString();
            }
        }
        return "";
    }
    /// <summary>
    /// Key byte i is the sum of the i-th byte from the start and the i-th byte from the end of the
    /// ASCII string, mod 256. For "abcd": Key[0] = 97+100 = 197 and Key[1] = 98+99 = 197. Only
    /// length/2 bytes are set (at most 32), and the remaining Key bytes keep their previous values.
    /// </summary>
    public static void defineComputerCryptoKey(string inRepertoire)
    {
        byte[] repSource = ASCIIEncoding.ASCII.GetBytes(inRepertoire);
        for (int i = 0; i < repSource.Length / 2 && i < Key.Length; i++)
        {
            Key[i] = (byte)((repSource[i] + repSource[(repSource.Length - 1) - i]) % 256);
        }
    }

    /// <summary>
    /// Returns SHA-512 of the UTF-8 bytes, Base64-encoded: 64 bytes give 88 characters. Empty input
    /// returns an empty string, not a hash.
    /// </summary>
    public static string hashMDP(string inMDP)
    {
        string passwordResult = "";
        if (inMDP != "")
        {

            byte[] encodedPassword = new UTF8Encoding().GetBytes(inMDP);

            byte[] hash;
            using (var sha = new System.Security.Cryptography.SHA512Managed())
            {
                hash = sha.ComputeHash(encodedPassword);
            }

            // string representation (similar to UNIX format)
            passwordResult = Convert.ToBase64String(hash);
        }
        return passwordResult;
    }
}
