/*
 * Hashes the UTF-8 bytes of a string with the KeyedHashAlgorhithm and key given to Init and returns
 * the hash as Base64. The key string is fitted to the algorithm's key length by Common.Key.
 * CloseDown releases the algorithm.
 */
using System.Security.Cryptography;
using System.Text;

namespace Eltelix.DataSecurity {
    public class KeyedHashProvider : IBBKeyedHashProvider {
        private KeyedHashAlgorithm _algorithm;

        #region IBBKeyedHashProvider Members

        void IBBKeyedHashProvider.Init(KeyedHashAlgorhithm algorhithm, string key) {
            // Each enum name is also the framework's name for the algorithm.
            _algorithm = KeyedHashAlgorithm.Create(algorhithm.ToString());
            _algorithm.Key = Common.Key(key, _algorithm.Key.Length);
        }

        string IBBKeyedHashProvider.Hash(string value) {
            return Common.Convert(_algorithm.ComputeHash(Encoding.UTF8.GetBytes(value)), false);
        }

        void IBBKeyedHashProvider.CloseDown() {
            _algorithm.Clear();
            _algorithm = null;
        }

        #endregion
    }
}
