// Part of the stand-in for the game's servers: Rijndael-256 (256-bit key and block, CBC, PKCS7) with the
// IV written as the last 32 characters, as LansaRen.Core.Util.SecurityLib does, and lower-case hex MD5.
using System;
using System.Security.Cryptography;
using System.Text;

namespace OnyxStandIn
{
    static class Crypto
    {
        private const string IvChars = "abcdefghijklmnopqrstuvwxyz0123456789";

        public static string EncryptRJ256(string key, string plain)
        {
            string iv = NewIv();
            using (RijndaelManaged rj = Rijndael())
            using (ICryptoTransform encryptor = rj.CreateEncryptor(Encoding.ASCII.GetBytes(key), Encoding.ASCII.GetBytes(iv))) {
                byte[] bytes = Encoding.ASCII.GetBytes(plain);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length)) + iv;
            }
        }

        // Takes standard or URL-safe Base64; a '+' that a form decode turned into a space is put back.
        public static string DecryptRJ256(string key, string text)
        {
            string iv = text.Substring(text.Length - 32);
            byte[] bytes = Convert.FromBase64String(text.Substring(0, text.Length - 32).Replace(' ', '+').Replace('-', '+').Replace('_', '/'));
            using (RijndaelManaged rj = Rijndael())
            using (ICryptoTransform decryptor = rj.CreateDecryptor(Encoding.ASCII.GetBytes(key), Encoding.ASCII.GetBytes(iv))) {
                return Encoding.ASCII.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        public static string Md5Hex(string text)
        {
            using (MD5 md5 = MD5.Create()) {
                var hex = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text))) {
                    hex.Append(b.ToString("x2"));
                }
                return hex.ToString();
            }
        }

        private static RijndaelManaged Rijndael()
        {
            return new RijndaelManaged { Padding = PaddingMode.PKCS7, Mode = CipherMode.CBC, KeySize = 256, BlockSize = 256 };
        }

        private static string NewIv()
        {
            byte[] random = new byte[32];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) {
                rng.GetBytes(random);
            }
            var iv = new StringBuilder();
            foreach (byte b in random) {
                iv.Append(IvChars[b % IvChars.Length]);
            }
            return iv.ToString();
        }
    }
}
