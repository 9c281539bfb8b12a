/*
 * Symmetric string helpers: Encrypt turns UTF-8 text into Base64 ciphertext and decrypt reverses
 * it. Both derive the same 16-byte Triple DES key by MD5-hashing the hash string, and both use ECB
 * mode with PKCS7 padding. decrypt therefore only round-trips strings produced by Encrypt with the
 * same key string.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System;

public static class encrypter
{

    /// <summary>
    /// Source of the key for both methods. Changing it makes existing ciphertext undecryptable.
    /// </summary>
    private static string hash = "YOUR_ENCRYPTION_KEY";

    public static string Encrypt(string input)
    {
        byte[] data = UTF8Encoding.UTF8.GetBytes(input);
        using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
        {
            // MD5 yields 16 bytes, which Triple DES takes as a two-part key.
            byte[] key = md5.ComputeHash(UTF8Encoding.UTF8.GetBytes(hash));
            TripleDESCryptoServiceProvider trip = new TripleDESCryptoServiceProvider();
            trip.Key = key;
            trip.Mode = CipherMode.ECB;
            trip.Padding = PaddingMode.PKCS7;
            using (TripleDESCryptoServiceProvider tripProvider = trip)
            {
                ICryptoTransform crypto = tripProvider.CreateEncryptor();
                byte[] result = crypto.TransformFinalBlock(data, 0, data.Length);
                // PKCS7 pads to the 8-byte block, so a 5-byte input becomes 8 bytes and then 12
                // Base64 characters.
                return Convert.ToBase64String(result, 0, result.Length);
            }
        }

    }

    public static string decrypt(string input)
    {

        // Input that is not Base64 throws a FormatException here. Wrong key material or damaged
        // data can throw when the padding is removed.
        byte[] data = Convert.FromBase64String(input);
        using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
        {
                byte[] key = md5.ComputeHash(UTF8Encoding.UTF8.GetBytes(hash));
                TripleDESCryptoServiceProvider trip = new TripleDESCryptoServiceProvider();
                trip.Key = key;
                trip.Mode = CipherMode.ECB;
                trip.Padding = PaddingMode.PKCS7;
            using (TripleDESCryptoServiceProvider tripProvider = trip)
            {
                ICryptoTransform transform = tripProvider.CreateDecryptor();

                byte[] results = transform.TransformFinalBlock(data, 0, data.Length);
                return UTF8Encoding.UTF8.GetString(results);
                
            }
        }
    }
}
