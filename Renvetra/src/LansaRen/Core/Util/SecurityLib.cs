/*
 * Encrypts and decrypts ASCII text with Rijndael in CBC mode, using 256-bit blocks and keys and
 * PKCS7 padding, and generates 32-character initialization vectors. EncryptRJ256 returns Base64
 * ciphertext with its plain-text IV appended. DecryptRJ256 splits the last 32 characters off as
 * the IV and maps URL-safe Base64 characters back before it decrypts the rest. A string
 * round-trips only when both calls use the same key.
 */
using System.Security.Cryptography;
using System.Text;
using System;
using System.IO;

namespace LansaRen.Core.Util
{
    public class SecurityLib
    {
        /// <summary>
        /// Alphabet for IV characters: 26 lowercase letters and 10 digits, 36 in all.
        /// </summary>
        private const string chars = "abcdefghijklmnopqrstuvwxyz0123456789";
        
        /// <summary>
        /// Expects the shape EncryptRJ256 produces: Base64 ciphertext followed by a 32-character
        /// IV. Input shorter than 32 characters makes Substring throw.
        /// </summary>
        public static string DecryptRJ256(string prm_key, string prm_text_to_decrypt)
        {
            // The IV stays text and is turned into bytes with ASCII below, so its 32 characters
            // give the 32 bytes a 256-bit block needs.
            string iv = prm_text_to_decrypt.Substring(prm_text_to_decrypt.Length - 32, 32);
            prm_text_to_decrypt = prm_text_to_decrypt.Substring(0, prm_text_to_decrypt.Length - 32);

            string sEncryptedString = prm_text_to_decrypt;
            RijndaelManaged rj = new RijndaelManaged()
            {
                Padding = PaddingMode.PKCS7,
                Mode = CipherMode.CBC,
                KeySize = 256,
                BlockSize = 256
            };
            // The key string's ASCII bytes are used as the key directly, so the key's character
            // count sets the key size.
            byte[] key = Encoding.ASCII.GetBytes(prm_key);
            byte[] vector = Encoding.ASCII.GetBytes(iv);
            var decryptor = rj.CreateDecryptor(key, vector);

            // Undoes the URL-safe substitutions. Padding '=' characters are not restored, so the
            // input must still contain them.
            sEncryptedString = sEncryptedString.Replace('-', '+');
            sEncryptedString = sEncryptedString.Replace('_', '/');

            byte[] encryptedBytes = Convert.FromBase64String(sEncryptedString);
            // Sized to the ciphertext. The plaintext is always shorter, because PKCS7 adds at
            // least one byte.
            byte[] decryptedBytes = new byte[encryptedBytes.Length];
            int decryptedLength = 0;

            using (rj)
            using (decryptor)
            using (MemoryStream encryptedStream = new MemoryStream(encryptedBytes))
            using (CryptoStream decryptStream = new CryptoStream(encryptedStream, decryptor, CryptoStreamMode.Read))
            {
                // The padding is removed, so the text is shorter than the buffer; a read may also return less.
                int read;
                while ((read = decryptStream.Read(decryptedBytes, decryptedLength, decryptedBytes.Length - decryptedLength)) > 0)
                {
                    decryptedLength += read;
                }
            }

            // Only the first decryptedLength bytes hold text; the rest of the buffer is still
            // zeros.
            return Encoding.ASCII.GetString(decryptedBytes, 0, decryptedLength);
        }

        /// <summary>
        /// Uses a fresh IV on every call. Standard Base64 is returned without URL-safe
        /// substitution. Example: 10 bytes of text pad to one 32-byte block, which is 44 Base64
        /// characters, plus the 32-character IV gives 76.
        /// </summary>
        public static string EncryptRJ256(string prm_key, string prm_text_to_encrypt)
        {
            string sToEncrypt = prm_text_to_encrypt;

            RijndaelManaged rj = new RijndaelManaged()
            {
                Padding = PaddingMode.PKCS7,
                Mode = CipherMode.CBC,
                KeySize = 256,
                BlockSize = 256
            };
            byte[] key = Encoding.ASCII.GetBytes(prm_key);
            string iv = GenerateIv();
            byte[] vector = Encoding.ASCII.GetBytes(iv);

            // Encryptor
            var encryptor = rj.CreateEncryptor(key, vector);

            using (rj)
            using (encryptor)
            using (MemoryStream encryptedStream = new MemoryStream())
            using (CryptoStream encryptStream = new CryptoStream(encryptedStream, encryptor, CryptoStreamMode.Write))
            {
                byte[] toEncryptedArray = Encoding.ASCII.GetBytes(sToEncrypt);
                encryptStream.Write(toEncryptedArray, 0, toEncryptedArray.Length);
                // Writes the padded last block. Without it, ToArray below would miss the final
                // block.
                encryptStream.FlushFinalBlock();

                byte[] encryptedBytes = encryptedStream.ToArray();

                string result = Convert.ToBase64String(encryptedBytes);
                return result + iv;
            }
        }
        /// <summary>
        /// Each random byte modulo 36 picks one character. For example, byte 200 gives 200 % 36 =
        /// 20, which is 'u'.
        /// </summary>
        public static string GenerateIv()
        {
            int length = 32;
            string iv = string.Empty;
            byte[] randomBytes = new byte[length];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(randomBytes);
            }
            for (int i = 0; i < length; i++)
            {
                iv = iv + chars[randomBytes[i] % chars.Length];
            }
            return iv;
        }
    }
}
