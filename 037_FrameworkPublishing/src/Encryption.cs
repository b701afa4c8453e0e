using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace Framework.Publishing
{
    /// <summary>
    /// TripleDES (CBC, PKCS7) encryption of strings to Base64 and back. The key and vector are
    /// computed once and cached in static fields.
    /// </summary>
    public static class Encryption
    {
        private static byte[] Key = null;
        private static byte[] Vector = null;

        /// <summary>
        /// A seed value that is used when generating the byte key for encryption
        /// </summary>
        private const string ENTROPY = "ENTROPY_PLACEHOLDER";


        /// <summary>
        /// Encrypts the value provided using TripleDES encoding
        /// and a fixed initialization vector
        /// </summary>
        /// <param name="value">The string value to be encrypted</param>
        /// <returns>The encoded string value</returns>
        public static string Encrypt(string value)
        {
            // Null and empty input give an empty string, and Decrypt maps an empty string back to
            // empty.
            if (string.IsNullOrEmpty(value))
                return string.Empty;

            string result = value;
            using (TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider())
            {
                tripleDES.GenerateIV();
                byte[] iv = tripleDES.IV;

                // Decrypt must set the same Key, IV, Mode and Padding. Changing any of them in
                // only one method makes existing ciphertext unreadable.
                tripleDES.Key = GetCypherKey();
                tripleDES.IV = GetCypherVector();
                tripleDES.Mode = CipherMode.CBC;
                tripleDES.Padding = PaddingMode.PKCS7;
                
                using (ICryptoTransform ict = tripleDES.CreateEncryptor(tripleDES.Key, tripleDES.IV))
                {
                    // UTF-8 bytes in, Base64 out. For example, 5 input bytes pad to one 8-byte
                    // block and give 12 Base64 characters; 16 bytes pad to 24 and give 32
                    // characters.
                    byte[] input = Encoding.UTF8.GetBytes(result);
                    byte[] results = ict.TransformFinalBlock(input, 0, input.Length);
                    result = Convert.ToBase64String(results, 0, results.Length);
                }
                tripleDES.Clear();
            }
            return result;
        }

        /// <summary>
        /// Decrypts the value provided using TripleDES decoding
        /// and a fixed initialization vector
        /// </summary>
        /// <param name="value">The encoded string to be decoded</param>
        /// <returns>The decoded string value</returns>
        public static string Decrypt(string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;

            // Invalid Base64 throws FormatException here, and bad padding makes
            // TransformFinalBlock throw CryptographicException. Neither is caught in this method.
            byte[] results = Convert.FromBase64String(value);
            using (TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider())
            {
                tripleDES.Key = GetCypherKey();
                tripleDES.IV = GetCypherVector();
                tripleDES.Mode = CipherMode.CBC;
                tripleDES.Padding = PaddingMode.PKCS7;
                
                using (ICryptoTransform ict = tripleDES.CreateDecryptor(tripleDES.Key, tripleDES.IV))
                {
                    results = ict.TransformFinalBlock(results, 0, results.Length);
                }
                tripleDES.Clear();
            }

            return Encoding.UTF8.GetString(results);
        }

        /// <summary>
        /// Returns a 128 bit value derived from the Entropy and MD5 Crypto hashing algorithm
        /// </summary>
        /// <returns>A 128 bit value to be used as the TripleDES key</returns>
        private static byte[] GetCypherKey()
        {
            // Computed once and cached. MD5 yields 16 bytes, which is a valid TripleDES key
            // length.
            if (Key == null)
            {
                using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
                {
                    Key = md5.ComputeHash(Encoding.UTF8.GetBytes(ENTROPY));
                    md5.Clear();
                }
            }
            return Key;
        }

        /// <summary>
        /// Returns a static byte array that is used to encode or decode the supplied values
        /// </summary>
        /// <returns>The byte array</returns>
        private static byte[] GetCypherVector()
        {
            // Eight bytes, matching the TripleDES block size that CBC requires for the IV.
            if (Vector == null)
                Vector = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            return Vector;
        }
    }
}
