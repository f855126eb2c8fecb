/*
 * Turns the bytes that the providers produce into the strings they hand to COM callers. Bytes that
 * hold text (a decrypted value) are read back as UTF-8; other bytes (random bytes, a hash, cipher
 * text) become Base64. Also fits a key string to the key length an algorithm takes.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Eltelix.DataSecurity {
    public static class Common {
        /// <summary>
        /// isText is true for bytes that encode text (UTF-8), false for binary bytes (Base64).
        /// </summary>
        public static string Convert(byte[] bytes, bool isText) {
            return isText ? Encoding.UTF8.GetString(bytes) : System.Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// The SHA-256 hash of the key's UTF-8 bytes, cut or zero-padded to length bytes.
        /// </summary>
        internal static byte[] Key(string key, int length) {
            byte[] bytes;
            using (SHA256 sha = SHA256.Create()) {
                bytes = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            }
            Array.Resize(ref bytes, length);
            return bytes;
        }
    }
}
