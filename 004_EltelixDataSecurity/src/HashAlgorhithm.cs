/*
 * Plain hash algorithms that a COM caller passes to IBBHashProvider.Init.
 */
using System.Runtime.InteropServices;

namespace Eltelix.DataSecurity {
    [
        Guid("7A60411C-DA21-49f9-969F-3FB45049441D"),
        ComVisible(true)
    ]
    public enum HashAlgorhithm {
	    /// <summary>
	    /// The values are implicit integers from zero, so reordering them changes what COM callers
	    /// select.
	    /// </summary>
	    MD5,
		SHA1,
		SHA256,
		SHA384,
		SHA512
    }
}
