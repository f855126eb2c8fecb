/*
 * Cleans strings by keeping only characters from an allowed set, either one of the fixed sets in
 * the static methods or a custom set passed to the constructor. All paths go through
 * CleanupString, which returns the input unchanged when every character is allowed and otherwise
 * builds a new string without the rest.
 */
using System;
using System.Text;

namespace sellaRel.nTools
{
    /// <summary>
    /// allows us to cleanup strings using concept of a whitelisting
    /// </summary>
    public sealed class WhitelistUtility
    {
        private readonly string _validChars;

        public WhitelistUtility(string validChars)
        {
            _validChars = validChars;
        }

        /// <summary>
        /// The standard Base64 alphabet, for use as a custom set with the constructor.
        /// </summary>
        public const string Base64Chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789+/=";

        public object WhitelistCustom(object val)
        {
            return CleanupString(val, _validChars);
        }

        public static object WhitelistName(object val)
        {
            // user entry cleanup
            const string validChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ '-%";
            return CleanupString(val, validChars);
        }

        public static object WhitelistYears(object val)
        {
            // Digits plus parentheses, apostrophe and comma, so a quoted list such as "('1','2')"
            // passes unchanged.
            const string validChars = "(',0123456789)";
            return CleanupString(val, validChars);
        }

        public static object WhitelistAlphanumeric(object val)
        {
            const string validChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            return CleanupString(val, validChars);
        }

        public static object WhitelistDigitsOnly(object val)
        {
            const string validChars = "0123456789";
            return CleanupString(val, validChars);
        }

        private static object CleanupString(object val, string allowedChars)
        {
            // val must be a non-null string: other types throw InvalidCastException and null
            // throws on Length. The first disallowed character triggers a full rebuild, e.g.
            // WhitelistDigitsOnly("12-34") returns "1234", while "1234" comes back as the same
            // object.
            var valString = (string) val;
            for (int i = 0; i < valString.Length; i++)
            {
                char input = valString[i];

                if (!allowedChars.Contains("" + input))
                {
                    return StripBadChars((string)val, allowedChars);
                }
            }
            return val;
        }

        private static string StripBadChars(string val, string allowedChars)
        {
            var temp = new StringBuilder(val.Length);
            foreach (char input in val)
            {
                if (allowedChars.Contains("" + input))
                {
                    temp.Append(input);
                }
            }
            return temp.ToString();
        }
    }
}
