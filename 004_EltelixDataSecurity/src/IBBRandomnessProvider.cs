/*
 * COM-visible contract for a random string of a requested length, implemented by
 * RandomnessProvider.
 */
using System.Runtime.InteropServices;

namespace Eltelix.DataSecurity {
    [
        Guid("D16998D0-FACB-40ae-BBE8-46105C277AB6"),
        ComVisible(true)
    ]
    public interface IBBRandomnessProvider {
         string GenerateString(int length);
    }
}
