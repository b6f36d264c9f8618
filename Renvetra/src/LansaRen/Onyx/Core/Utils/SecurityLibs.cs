/*
 * Encrypts and decrypts strings with Rijndael and carries the ciphertext as Base64 text. Both
 * directions build their cipher through one shared factory, so their settings always match.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace LansaRen.Onyx.Core.Utils
{
    /// <summary>
    /// Rijndael with 256-bit key and block, CBC, PKCS7; the caller keeps the IV beside the text.
    /// </summary>
    public class SecurityLibs
    {
        public static string EncryptRJ256(string key, string iv, string plain)
        {
            // The key and IV are read as ASCII bytes, so each must be 32 characters to fill the
            // 256-bit key and the 256-bit block.
            using (var rj = CreateRijndael())
            using (var encryptor = rj.CreateEncryptor(Encoding.ASCII.GetBytes(key), Encoding.ASCII.GetBytes(iv)))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(plain);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        public static string DecryptRJ256(string key, string iv, string cipher)
        {
            using (var rj = CreateRijndael())
            using (var decryptor = rj.CreateDecryptor(Encoding.ASCII.GetBytes(key), Encoding.ASCII.GetBytes(iv)))
            {
                // URL-safe Base64 is mapped back by turning '-' into '+' and '_' into '/'. Missing
                // '=' padding is not restored, so the input must still carry it.
                byte[] bytes = Convert.FromBase64String(cipher.Replace('-', '+').Replace('_', '/'));
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        private static RijndaelManaged CreateRijndael()
        {
            return new RijndaelManaged() { Padding = PaddingMode.PKCS7, Mode = CipherMode.CBC, KeySize = 256, BlockSize = 256 };
        }
    }
}
