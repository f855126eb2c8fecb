/*
 * Encrypts and decrypts strings with the SymmetricEncryptionAlgorhithm and key given to Init. The
 * key string is fitted to the algorithm's key length by Common.Key. Each Encrypt uses a new random
 * IV and returns IV and cipher text together as Base64; Decrypt splits them again and returns the
 * text. CloseDown releases the algorithm.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Eltelix.DataSecurity {
    public class SymmetricEncryptionProvider : IBBSymmetricEncryptionProvider {
        private SymmetricAlgorithm _algorithm;

        #region IBBSymmetricEncryptionProvider Members

        void IBBSymmetricEncryptionProvider.Init(SymmetricEncryptionAlgorhithm algorhithm, string key) {
            // Each enum name is also the framework's name for the algorithm.
            _algorithm = SymmetricAlgorithm.Create(algorhithm.ToString());
            _algorithm.Key = Common.Key(key, _algorithm.KeySize / 8);
        }

        string IBBSymmetricEncryptionProvider.Encrypt(string value) {
            _algorithm.GenerateIV();
            byte[] text = Encoding.UTF8.GetBytes(value);
            using (ICryptoTransform encryptor = _algorithm.CreateEncryptor()) {
                byte[] cipher = encryptor.TransformFinalBlock(text, 0, text.Length);
                byte[] result = new byte[_algorithm.IV.Length + cipher.Length];
                _algorithm.IV.CopyTo(result, 0);
                cipher.CopyTo(result, _algorithm.IV.Length);
                return Common.Convert(result, false);
            }
        }

        string IBBSymmetricEncryptionProvider.Decrypt(string value) {
            byte[] bytes = Convert.FromBase64String(value);
            byte[] iv = new byte[_algorithm.BlockSize / 8];
            Array.Copy(bytes, iv, iv.Length);
            using (ICryptoTransform decryptor = _algorithm.CreateDecryptor(_algorithm.Key, iv)) {
                return Common.Convert(decryptor.TransformFinalBlock(bytes, iv.Length, bytes.Length - iv.Length), true);
            }
        }

        void IBBSymmetricEncryptionProvider.CloseDown() {
            _algorithm.Clear();
            _algorithm = null;
        }

        #endregion
    }
}
