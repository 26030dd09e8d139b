/*
 * Turns a string into its MD5 digest, written as 32 uppercase hex digits.
 */
using System.Security.Cryptography;
using System.Text;

namespace WelmeTro.Core
{
    public static class MD5Hasher
    {
        public static string CreateMD5Hash(string input)
        {
            // Step 1, calculate MD5 hash from input
            MD5 md5 = System.Security.Cryptography.MD5.Create();
            // ASCII encoding turns each non-ASCII character into '?', so inputs that differ only
            // in such characters get the same hash.
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);

            // Step 2, convert byte array to hex string
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // X2 pads each byte to two digits: 10 becomes 0A and 255 becomes FF.
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
