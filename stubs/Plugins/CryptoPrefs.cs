// Small working replacement of the CryptoPrefs plugin: values are kept in PlayerPrefs under a
// hashed key, AES-encrypted with a fresh IV each write. Not the plugin's own code.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class CryptoPrefs
{
    static readonly byte[] kKey = SHA256.HashData(Encoding.UTF8.GetBytes("CryptoPrefs stand-in key"));

    static string HashKey(string pKey)
    {
        return "CP" + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(pKey)), 0, 12);
    }

    public static void SetString(string key, string value)
    {
        using (Aes tAes = Aes.Create())
        {
            tAes.Key = kKey;
            tAes.GenerateIV();
            byte[] tData = tAes.EncryptCbc(Encoding.UTF8.GetBytes(value), tAes.IV);
            byte[] tAll = new byte[tAes.IV.Length + tData.Length];
            tAes.IV.CopyTo(tAll, 0);
            tData.CopyTo(tAll, tAes.IV.Length);
            PlayerPrefs.SetString(HashKey(key), Convert.ToBase64String(tAll));
        }
    }

    /// <summary>A missing key, or one that does not decrypt, gives the default.</summary>
    public static string GetString(string key, string defaultValue = "")
    {
        string tStored = PlayerPrefs.GetString(HashKey(key), null);
        if (tStored == null)
            return defaultValue;
        try
        {
            byte[] tAll = Convert.FromBase64String(tStored);
            using (Aes tAes = Aes.Create())
            {
                tAes.Key = kKey;
                return Encoding.UTF8.GetString(tAes.DecryptCbc(tAll.AsSpan(16), tAll.AsSpan(0, 16)));
            }
        }
        catch (Exception)
        {
            return defaultValue;
        }
    }

    public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

    public static int GetInt(string key, int defaultValue = 0)
    {
        int tValue;
        return int.TryParse(GetString(key, null), out tValue) ? tValue : defaultValue;
    }
}
