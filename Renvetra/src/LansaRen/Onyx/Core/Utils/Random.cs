/*
 * Builds random strings from a chosen mix of lower-case letters, upper-case letters and digits,
 * using one cryptographic random byte per output character.
 */
using System.Security.Cryptography;
using System.Text;

namespace LansaRen.Onyx.Core.Utils
{
    public class Random
    {
        private const string LOWER = "abcdefghijklmnopqrstuvwxyz";
        private const string UPPER = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string DIGITS = "0123456789";

        /// <summary>
        /// charSets picks the characters: 1 lower case, 2 upper case, 4 digits (7 all three).
        /// </summary>
        public static string GeRandomString(int charSets, int length)
        {
            // The flags combine by bit, so 5 gives lower case plus digits, 36 characters. With no
            // flag set the set is empty, and any positive length throws DivideByZeroException at
            // the modulo below.
            string chars = ((charSets & 1) != 0 ? LOWER : "") + ((charSets & 2) != 0 ? UPPER : "") + ((charSets & 4) != 0 ? DIGITS : "");
            byte[] randomBytes = new byte[length];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(randomBytes);
            }
            var sb = new StringBuilder(length);
            for (int i = 0; i < length; i++)
            {
                // Each byte picks its character by remainder: byte 200 over 36 characters gives
                // 200 % 36 = 20, the letter u.
                sb.Append(chars[randomBytes[i] % chars.Length]);
            }
            return sb.ToString();
        }
    }
}
