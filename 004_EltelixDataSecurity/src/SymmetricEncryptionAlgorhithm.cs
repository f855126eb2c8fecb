/*
 * Symmetric ciphers that a COM client passes to IBBSymmetricEncryptionProvider.Init as implicit
 * integers starting at zero.
 */
using System.Runtime.InteropServices;

namespace Eltelix.DataSecurity {
    [
        Guid("9FFE0367-9CD4-4e36-9488-2A232D504DD8"),
        ComVisible(true)
    ]

    public enum SymmetricEncryptionAlgorhithm {
        DES,
        RC2,
        Rijndael,
        TripleDES
    }
}
