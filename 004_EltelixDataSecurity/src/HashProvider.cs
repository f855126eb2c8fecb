/*
 * Hashes the UTF-8 bytes of a string with the HashAlgorhithm given to Init and returns the hash as
 * Base64. CloseDown releases the algorithm.
 */
using System.Security.Cryptography;
using System.Text;

namespace Eltelix.DataSecurity {
    public class HashProvider : IBBHashProvider {
        private HashAlgorithm _algorithm;

        #region IBBHashProvider Members

        void IBBHashProvider.Init(HashAlgorhithm algorhithm) {
            // Each enum name is also the framework's name for the algorithm.
            _algorithm = HashAlgorithm.Create(algorhithm.ToString());
        }

        string IBBHashProvider.Hash(string value) {
            return Common.Convert(_algorithm.ComputeHash(Encoding.UTF8.GetBytes(value)), false);
        }

        void IBBHashProvider.CloseDown() {
            _algorithm.Clear();
            _algorithm = null;
        }

        #endregion
    }
}
