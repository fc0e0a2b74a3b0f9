/*
 * Produces string hashes: an MD5 hex digest, optionally salted with the device identifier, or a
 * 32-byte XOR fold of the text against the device identifier, chosen by two local parameters read
 * from PluginManager. GenerateFastUniqueHash falls back to plain MD5 until PluginManager reports
 * ready, and caches each parameter once it reads a non-null value.
 */
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using System;

public class FastHash : MonoBehaviour
{
    static string updateVersionBelow14;
    static string useUdidToHash;

    static int hashCount = 32;

    /// <summary>
    /// Only the exact string "TRUE" enables a mode, and the version switch wins over the device-id
    /// salt when both are set.
    /// </summary>
    public static string GenerateFastUniqueHash(string text)
    {
        if (!PluginManager.IsPluginManagerReady)
        {
            return Md5Sum(text);
        }

        if (updateVersionBelow14 == null)
        {
            updateVersionBelow14 = PluginManager.GetLocalParameter("UPDATE_VERSION_BELOW_1_4");
        }

        if (useUdidToHash == null)
        {
            useUdidToHash = PluginManager.GetLocalParameter("USE_UDID_TO_HASH");
        }

        if (updateVersionBelow14 == "TRUE")
        {
            return UniqueFastHash(text);
        }
        else if (useUdidToHash == "TRUE")
        {
            text += SystemInfo.deviceUniqueIdentifier;
        }

        return Md5Sum(text);
    }

    static byte[] GetBytes(string str)
    {
        // Copies raw UTF-16 code units, two bytes per character in machine byte order, with no
        // text encoding.
        byte[] bytes = new byte[str.Length * sizeof(char)];
        System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
        return bytes;
    }

    /// <summary>
    /// XORs device-id bytes with text bytes, wrapping the shorter input, for as many steps as the
    /// longer has bytes, folding into 32 slots: the first 32 steps assign, later ones XOR onto
    /// earlier slots. Example: 80 device-id bytes and 4 text bytes fold steps 32–79 back over slots
    /// 0–31 and 0–15. Fewer than 32 steps leave slots zero; the Base64 result is 44 characters.
    /// </summary>
    static string UniqueFastHash(string text)
    {
        string deviceUniqueId = SystemInfo.deviceUniqueIdentifier;
        byte[] buffUnique = GetBytes(deviceUniqueId);
        byte[] buffText = GetBytes(text);

        int max = buffUnique.Length > buffText.Length ? buffUnique.Length : buffText.Length;

        int uniqueCount = 0;
        int textCount = 0;
        int hashAdd = 0;

        byte[] hash = new byte[hashCount];

        for (int i = 0; i != max; ++i)
        {
            if (uniqueCount >= buffUnique.Length)
            {
                uniqueCount = 0;
            }

            if (textCount >= buffText.Length)
            {
                textCount = 0;
            }

            if (hashAdd >= hashCount)
            {
                hashAdd = 0;
            }

            if (i >= hashCount)
            {
                hash[hashAdd] ^= (byte)(buffUnique[uniqueCount] ^ buffText[textCount]);
            }
            else
            {
                hash[hashAdd] = (byte)(buffUnique[uniqueCount] ^ buffText[textCount]);
            }

            ++uniqueCount;
            ++textCount;
            ++hashAdd;
        }

        return System.Convert.ToBase64String(hash);
    }

    /// <summary>
    /// The 16 MD5 bytes of the UTF-8 text are written as two lowercase hex digits each, so the
    /// string is already 32 characters and the final PadLeft changes nothing.
    /// </summary>
    public static string Md5Sum(string strToHash)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToHash);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }
}
