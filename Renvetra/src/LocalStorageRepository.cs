/*
 * Reads and writes PlayerPrefs values. Ints and floats are stored as they are. Strings are
 * encrypted with SecurityLibs.EncryptRJ256 using Constant.KEY and a generated IV. The IV is
 * appended after the ciphertext and split off again when the string is read back.
 */
using LansaRen.Onyx.Core.Utils;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class LocalStorageRepository
{
    #region Public
    public static void SetInt(string name, ObscuredInt value)
    {
        PlayerPrefs.SetInt(name, value);
    }

    public static void SetFloat(string name, ObscuredFloat value)
    {
        PlayerPrefs.SetFloat(name, value);
    }

    public static void SetString(string name, ObscuredString value)
    {
        string iv = LansaRen.Onyx.Core.Utils.Random.GeRandomString(7, Constant.IV_LENGTH);
        string enc = SecurityLibs.EncryptRJ256(Constant.KEY, iv, value);
        // The IV sits at the end, so GetString takes the last IV_LENGTH characters as the IV and
        // the rest as ciphertext.
        string saved = enc + iv;

        PlayerPrefs.SetString(name, saved);
    }

    public static ObscuredInt GetInt(string name, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(name, defaultValue);
    }

    public static ObscuredFloat GetFloat(string name, float defaultValue = 0)
    {
        return PlayerPrefs.GetFloat(name, defaultValue);
    }

    public static ObscuredString GetString(string name, string defaultValue = "")
    {
        var saved = PlayerPrefs.GetString(name, string.Empty);

        // A missing or empty entry returns the default without decrypting.
        if (saved == null || saved == string.Empty)
        {
            return defaultValue;
        }
        string iv = saved.Substring(saved.Length - Constant.IV_LENGTH, Constant.IV_LENGTH);
        string data = saved.Substring(0, saved.Length - Constant.IV_LENGTH);

        string dec = SecurityLibs.DecryptRJ256(Constant.KEY, iv, data);

        // NUL padding is removed from both ends, and the text is then cut at the first NUL still
        // inside. For example, "abc\0\0" becomes "abc".
        dec = dec.Trim('\0');

        int lastIdx = dec.IndexOf('\0');

        if (lastIdx >= 0)
        {
            dec = dec.Substring(0, lastIdx);
        }

        return dec;
    }

    #endregion
}
