/*
 * String helpers for input checks and storage: trimming, whitelist checks for names, email
 * addresses and digit-only years, a case-insensitive compare, a small XML list of category
 * numbers, and compressing text into base64 and back. The Validate methods throw cBLInputException
 * on a character outside their set and do nothing for null. InvalidEmailChars and
 * IsValidEmailAddress answer instead of throwing. ZipString and UnZipString share one byte layout
 * and work as a pair.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;   // for Regex class

namespace sellaRel.nTools
{
    public static class StringUtility
    {
        #region Scrubajubb
        /// <summary>
        /// Trims whitespace at both ends; null is returned as null.
        /// </summary>
        public static string ScrubText(this string text)
        {
            string txtscrub;
            if (text != null)
            {
                txtscrub = text.Trim();               
                return txtscrub;
            }
            else
            { 
                return text;
            }
        }
         #endregion
        public static void ValidateNameChars(string pName)
        {
            if (pName == null)
            {               
                return;
            }

            // Allows letters of any script, whitespace, digits and the characters ' - . ? ` , / %;
            // the * lets an empty string pass.
            Match m = Regex.Match(pName, @"^[\p{L}\s\'\-\.0-9\?`\,/%]*$");

           
            if (!m.Success)
            {
                throw new sellaRel.nBlExceptions.cBLInputException("Invalid Name character");
            }

        }

        public static void ValidateEmailChars(string pEmail)
        {
            if (pEmail == null)
            {
                return;
            }

            // Allows ASCII letters, digits and the listed punctuation only; an empty string
            // passes.
            Match m = Regex.Match(pEmail, @"^[A-Za-z0-9_\+\.\@\!\#\$\%\&\'\*\-\/\=\?\^\~]*$");


            if (!m.Success)
            {
                throw new sellaRel.nBlExceptions.cBLInputException("Invalid Email address character");
            }
        
        }

        /// <summary>
        /// Uses the same character set as ValidateEmailChars but reports instead of throwing: "Yes"
        /// when a character falls outside it, and null otherwise, including for null input.
        /// </summary>
        public static string InvalidEmailChars(string pEmail)
        {
            if (pEmail == null)
            {
                return null;               
            }
            Match m = Regex.Match(pEmail, @"^[A-Za-z0-9_\+\.\@\!\#\$\%\&\'\*\-\/\=\?\^\~]*$");

            if (!m.Success)
            {
                return "Yes";
            }
            return null;
        }

        /// <summary>
        /// True for one address of the form name@domain.tld, written only in the characters that
        /// ValidateEmailChars allows.
        /// </summary>
        public static bool IsValidEmailAddress(string pEmail)
        {
            if (pEmail == null)
            {
                return false;
            }
            return InvalidEmailChars(pEmail) == null && Regex.IsMatch(pEmail, @"^[^@]+@[^@.]+(\.[^@.]+)+$");
        }

        public static void ValidateNumericChars(string pyear)
        {
            if (pyear == null)
            {
                return;
            }

            // An empty string passes this digits-only pattern.
            Match m = Regex.Match(pyear, @"^[0-9]*$");


            if (!m.Success)
            {
                throw new sellaRel.nBlExceptions.cBLInputException("Invalid Year character");
            }

        }
        public static bool CaseInsensitiveMatch(this string name, string expectedName)
        {
            // Ordinal comparison ignoring case; two nulls count as a match, but a null and a
            // string do not.
            return string.Compare(name, expectedName, StringComparison.OrdinalIgnoreCase) == 0;
        }
        /// <summary>
        /// Each entry is split at its first '_' and the part after it is parsed as a number, so
        /// "cat_12" and "x_7" give "&lt;d&gt;&lt;c&gt;12&lt;/c&gt;&lt;c&gt;7&lt;/c&gt;&lt;/d&gt;".
        /// An entry with no '_' throws IndexOutOfRangeException, and a non-numeric tail throws
        /// FormatException.
        /// </summary>
        public static string ConvertCategoryListToFfpXml(List<string> categoryList)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<d>");
            foreach (string categoryID in categoryList)
            {
                sb.Append("<c>");
                string[] arrcategoryID = categoryID.Split(new string[] { "_" }, 2, StringSplitOptions.None);
                Int32 iCategoryID = Int32.Parse(arrcategoryID[1]);
                sb.Append((Int16)iCategoryID);
                sb.Append("</c>");
            }
            sb.Append("</d>");
            return sb.ToString();
        }

        #region Zipping/Unzipping
        public static string ZipString(string value)
        {
            string compressedValue;
            using (MemoryStream outStream = new MemoryStream())
            {
                byte[] byteIn = Encoding.UTF8.GetBytes(value);
                // leaveOpen is true so that outStream can still be read after the GZipStream is
                // disposed. Disposing flushes the final compressed block, so reading must come
                // after it.
                using (GZipStream zipStream = new GZipStream(outStream, CompressionMode.Compress, true))
                {
                    zipStream.Write(byteIn, 0, byteIn.Length);
                }
                outStream.Position = 0;
                byte[] compressed = new byte[Convert.ToInt32(outStream.Length - 1) + 1];
                outStream.Read(compressed, 0, compressed.Length);

                // Four bytes longer than the gzip data. The first four hold the uncompressed UTF-8
                // byte count in BitConverter's byte order (for example, 5 for "hello"), and the
                // gzip bytes follow.
                byte[] zippedData = new byte[compressed.Length + 3 + 1];
                Buffer.BlockCopy(compressed, 0, zippedData, 4, compressed.Length);
                Buffer.BlockCopy(BitConverter.GetBytes(byteIn.Length), 0, zippedData, 0, 4);
                compressedValue = Convert.ToBase64String(zippedData);
            }
            return compressedValue;
        }

        public static string UnZipString(string value)
        {
            string uncompressedValue;
            using (MemoryStream outStream = new MemoryStream())
            {
                byte[] byteIn = Convert.FromBase64String(value);
                // The stored byte count sizes the output buffer, so the input must be a string
                // made by ZipString.
                Int32 iByteIn = BitConverter.ToInt32(byteIn, 0);
                outStream.Write(byteIn, 4, byteIn.Length - 4);
                byte[] compressed = new byte[iByteIn - 1 + 1];
                outStream.Position = 0;
                using (GZipStream zipStream = new GZipStream(outStream, CompressionMode.Decompress))
                {
                    int total = 0;
                    int read;
                    // Read may return fewer bytes than asked for, so reading repeats until the
                    // buffer is full or the stream ends.
                    while (total < compressed.Length && (read = zipStream.Read(compressed, total, compressed.Length - total)) > 0)
                    {
                        total += read;
                    }
                }
                uncompressedValue = Encoding.UTF8.GetString(compressed);
            }
            return uncompressedValue;
        }
        #endregion
    }
}
