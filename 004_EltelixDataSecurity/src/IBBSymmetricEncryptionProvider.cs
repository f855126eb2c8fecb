/*
 * COM-visible contract for symmetric encryption, where Init fixes the algorithm and key so that
 * Encrypt and Decrypt take only the text.
 */
using System.Runtime.InteropServices;

namespace Eltelix.DataSecurity {
    [
        Guid("2DCEBCA3-30B9-4ca8-9A14-CA4D853ECA7B"),
        ComVisible(true)
    ]
    public interface IBBSymmetricEncryptionProvider {
        void Init(SymmetricEncryptionAlgorhithm algorhithm, string key);
        string Encrypt(string value);
        string Decrypt(string value);
        void CloseDown();
    }
}
