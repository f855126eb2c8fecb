/*
 * COM-visible contract for masking a string with a mask character and expression, leaving a given
 * number of characters unmasked.
 */
using System.Runtime.InteropServices;

namespace Eltelix.DataSecurity {

    [
        Guid("263D8AD0-ECAE-4ab7-8D6D-8BBB1F95276E"),
        ComVisible(true)
    ]
    public interface IBBMaskHelper {
        /// <summary>
        /// rightToLeft is false when omitted.
        /// </summary>
        string Mask(string value, string maskCharacter, string maskExpression, int unmaskedCharacterCount, bool rightToLeft = false);
    }
}
