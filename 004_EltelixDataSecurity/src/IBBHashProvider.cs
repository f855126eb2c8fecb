/*
 * COM-visible contract for unkeyed string hashing, where the algorithm is given once to Init
 * rather than on each Hash call.
 */
using System.Runtime.InteropServices;

namespace Eltelix.DataSecurity {
    [
        Guid("7BD83315-E239-4564-8E1C-5E96D9E76E84"),
        ComVisible(true)
    ]
    public interface IBBHashProvider {
        void Init(HashAlgorhithm algorhithm);
        string Hash(string value);
        void CloseDown();
    }
}
