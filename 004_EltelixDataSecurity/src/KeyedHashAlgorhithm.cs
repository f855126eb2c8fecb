/*
 * Keyed hash algorithms accepted by IBBKeyedHashProvider.Init and visible to COM.
 */
using System.Runtime.InteropServices;

namespace Eltelix.DataSecurity {
    [
        Guid("AABCA919-69B6-4ec5-B764-94D7CAF481EA"),
        ComVisible(true)
    ]

    public enum KeyedHashAlgorhithm {
        HMACSHA1,
        MACTripleDES,
    }
}
