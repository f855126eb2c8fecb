/*
 * COM-visible contract for keyed hashing, where Init takes the algorithm and key so that Hash
 * takes only the text.
 */
using System.Runtime.InteropServices;

namespace Eltelix.DataSecurity {
    [
        Guid("67D4ECA0-8977-4482-9D17-18B3FF7C27FD"),
        ComVisible(true)
    ]
    public interface IBBKeyedHashProvider {
        void Init(KeyedHashAlgorhithm algorhithm, string key);
        string Hash(string value);
        void CloseDown();
    }
}
