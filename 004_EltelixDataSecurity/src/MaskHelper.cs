/*
 * Masks the characters of a string that the mask expression (a regular expression) matches, each
 * replaced by the mask character, leaving the given number of matched characters unmasked. Masking
 * runs left to right, so the last matched characters stay, or right to left, so the first ones do.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Eltelix.DataSecurity {
    public class MaskHelper : IBBMaskHelper {

        #region IBBMaskHelper Members

        string IBBMaskHelper.Mask(string value, string maskCharacter, string maskExpression, int unmaskedCharacterCount, bool rightToLeft) {
            List<int> matched = new List<int>();
            foreach (Match match in Regex.Matches(value, maskExpression)) {
                matched.AddRange(Enumerable.Range(match.Index, match.Length));
            }
            HashSet<int> masked = new HashSet<int>(rightToLeft
                ? matched.Skip(unmaskedCharacterCount)
                : matched.Take(matched.Count - unmaskedCharacterCount));

            StringBuilder result = new StringBuilder();
            for (int i = 0; i < value.Length; i++) {
                result.Append(masked.Contains(i) ? maskCharacter : value[i].ToString());
            }
            return result.ToString();
        }

        #endregion
    }
}
