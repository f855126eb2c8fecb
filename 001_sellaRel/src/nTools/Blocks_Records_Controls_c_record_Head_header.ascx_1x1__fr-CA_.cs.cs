/*
 * Provides static helpers that turn strings into reversible ciphertext (Base64, hex or URL-encoded
 * Base64), turn that ciphertext back into text, and produce uppercase hex digests. The
 * parameterless DES and TripleDES routines read their key and IV from comma-separated decimal byte
 * lists in appSettings on every call, so changing a setting changes what can be decrypted. The
 * Rijndael, AES and API-parameter routines take key material from the caller instead. Each encrypt
 * routine is meant to pair with the decrypt routine that uses the same algorithm, key source and
 * text encoding. Some pairs report failure as an empty string or null, and others let the
 * exception through. A small class also recognises a case-insensitive "yes" value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Scrypt;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.XPath;
using System.Linq;

namespace sellaRel.nTools {
    /// <summary>
    /// Stateless: every call builds its own provider and streams, and these methods keep no cached
    /// key or IV between calls.
    /// </summary>
    public static class cEncryption {

        #region "String Encryption" (pour eng)

        /// <summary>
        /// Parses appSettings "KEY_64", for example "1,2,3", into bytes [1,2,3]. Each entry must be
        /// a decimal from 0 to 255, or Convert.ToByte throws. A missing setting makes Split throw
        /// on null. DES needs 8 bytes here, and so does GetIV_64.
        /// </summary>
        private static byte[] GetKEY_64() {
            System.Collections.Generic.List<byte> keylist = new System.Collections.Generic.List<byte>();
            string[] temp = System.Configuration.ConfigurationManager.AppSettings["KEY_64"].Split(',');
            for (int i = 0; i < temp.Length; i++) {
                keylist.Add(System.Convert.ToByte(temp[i]));
            }
            return keylist.ToArray();
        }

        private static byte[] GetIV_64() {
            System.Collections.Generic.List<byte> ivlist = new System.Collections.Generic.List<byte>();
            string[] temp = System.Configuration.ConfigurationManager.AppSettings["IV_64"].Split(',');
            for (int i = 0; i < temp.Length; i++) {
                ivlist.Add(System.Convert.ToByte(temp[i]));
            }
            return ivlist.ToArray();
        }

        /// <summary>
        /// Same parsing as GetKEY_64, for "KEY_192". TripleDES accepts only a 16- or 24-byte key,
        /// so the list must have that many entries.
        /// </summary>
        private static byte[] GetKEY_192()
        {
            System.Collections.Generic.List<byte> keylist = new System.Collections.Generic.List<byte>();
            string[] temp = System.Configuration.ConfigurationManager.AppSettings["KEY_192"].Split(',');
            for (int i = 0; i < temp.Length; i++)
            {
                keylist.Add(System.Convert.ToByte(temp[i]));
            }
            return keylist.ToArray();
        }

        /// <summary>
        /// Same parsing for "IV_192". Both TripleDES directions in this class use it, so encryption
        /// and decryption must see the same setting.
        /// </summary>
        private static byte[] GetIV_192()
        {
            System.Collections.Generic.List<byte> ivlist = new System.Collections.Generic.List<byte>();
            string[] temp = System.Configuration.ConfigurationManager.AppSettings["IV_192"].Split(',');
            for (int i = 0; i < temp.Length; i++)
            {
                ivlist.Add(System.Convert.ToByte(temp[i]));
            }
            return ivlist.ToArray();
        }

        /// <summary>
        /// DES-encrypts the text with the configured 64-bit key and IV and returns Base64. Null or
        /// empty input gives "". This method has no try/catch, so configuration or crypto errors
        /// reach the caller.
        /// </summary>
        public static string Encrypt(string pValue) {
            string returnValue = "";
            if (!(string.IsNullOrEmpty(pValue))) {
                using (System.Security.Cryptography.DESCryptoServiceProvider cCrypt = new System.Security.Cryptography.DESCryptoServiceProvider()) {
                    using (System.IO.MemoryStream mStream = new System.IO.MemoryStream()) {
                        using (System.Security.Cryptography.CryptoStream crStream = new System.Security.Cryptography.CryptoStream(mStream, cCrypt.CreateEncryptor(GetKEY_64(), GetIV_64()), System.Security.Cryptography.CryptoStreamMode.Write)) {
                            // StreamWriter encodes as UTF-8 without a byte-order mark, and
                            // Decrypt's StreamReader reads it back the same way.
                            using (System.IO.StreamWriter ctrCRYPT = new System.IO.StreamWriter(crStream)) {
                                // The writer is flushed first so its buffered chars reach the
                                // CryptoStream. Only after that does FlushFinalBlock add the
                                // padded last block. Reversing the order would lose the tail of
                                // the text.
                                ctrCRYPT.Write(pValue);
                                ctrCRYPT.Flush();
                                crStream.FlushFinalBlock();
                                mStream.Flush();
                                // GetBuffer can be longer than the written data, so only Length
                                // bytes are encoded. For example, a 5-char input pads to one
                                // 8-byte block and gives 12 Base64 chars.
                                returnValue = System.Convert.ToBase64String(mStream.GetBuffer(), 0, System.Convert.ToInt32(mStream.Length));
                            }
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Reverses Encrypt. Any failure (bad Base64, wrong key, bad padding, missing setting) is
        /// swallowed and gives "", just as null or empty input does, so callers cannot tell an
        /// empty plaintext from a failure.
        /// </summary>
        public static string Decrypt(string pValue) {
            string returnValue = "";
            try {
                if (!(string.IsNullOrEmpty(pValue))) {
                    using (System.Security.Cryptography.DESCryptoServiceProvider cCrypt = new System.Security.Cryptography.DESCryptoServiceProvider()) {
                        byte[] btData = System.Convert.FromBase64String(pValue);
                        using (System.IO.MemoryStream mStream = new System.IO.MemoryStream(btData)) {
                            using (System.Security.Cryptography.CryptoStream crStream = new System.Security.Cryptography.CryptoStream(mStream, cCrypt.CreateDecryptor(GetKEY_64(), GetIV_64()), System.Security.Cryptography.CryptoStreamMode.Read)) {
                                using (System.IO.StreamReader ctrCRYPT = new System.IO.StreamReader(crStream)) {
                                    returnValue = ctrCRYPT.ReadToEnd();
                                }
                            }
                        }
                    }
                }
            } catch (System.Exception) {
                returnValue = "";
            }
            return returnValue;
        }



        /// <summary>
        /// The key comes from "KEY_192". It is read before the inner call's try, so a bad or
        /// missing setting throws here instead of giving null.
        /// </summary>
        public static string EncryptTripleDES(string pValue)
        {
            return EncryptTripleDES(GetKEY_192(), pValue);
        }

        /// <summary>
        /// The inner overload returns null both on failure and on null/empty input. This wrapper
        /// turns that null into "", so every non-decryptable input gives "".
        /// </summary>
        public static string DecryptTripleDES(string pValue) {
            string returnValue = DecryptTripleDES(GetKEY_192(), pValue);
            if (returnValue == null)
                return "";
            else
                return returnValue;
        }

        /// <summary>
        /// TripleDES with a caller-supplied key and the configured IV. Null or empty input gives
        /// "", and any exception gives null, so callers must handle both.
        /// </summary>
        public static string EncryptTripleDES(byte[] EncKey, string pValue)
        {
            string returnValue = "";
            try {
                if (!(string.IsNullOrEmpty(pValue))) {
                    using (System.Security.Cryptography.TripleDESCryptoServiceProvider cCrypt = new System.Security.Cryptography.TripleDESCryptoServiceProvider()) {
                        using (System.IO.MemoryStream mStream = new System.IO.MemoryStream()) {
                            using (System.Security.Cryptography.CryptoStream crStream = new System.Security.Cryptography.CryptoStream(mStream, cCrypt.CreateEncryptor(EncKey, GetIV_192()), System.Security.Cryptography.CryptoStreamMode.Write)) {
                                using (System.IO.StreamWriter ctrCRYPT = new System.IO.StreamWriter(crStream)) {
                                    ctrCRYPT.Write(pValue);
                                    ctrCRYPT.Flush();
                                    crStream.FlushFinalBlock();
                                    mStream.Flush();
                                    returnValue = System.Convert.ToBase64String(mStream.GetBuffer(), 0, (int)mStream.Length);
                                }
                            }
                        }
                    }
                }
            } catch (System.Exception) {
                returnValue = null;
            }

            return returnValue;
        }
        /// <summary>
        /// Starts from null, so empty input returns null here, unlike EncryptTripleDES(key, value),
        /// which returns "" for empty input. Wrong key length, bad Base64 or bad padding are all
        /// caught and give null.
        /// </summary>
        public static string DecryptTripleDES(byte[] EncKey, string pValue) {
            string returnValue = null;
            try {
                if (!(string.IsNullOrEmpty(pValue))) {
                    using (System.Security.Cryptography.TripleDESCryptoServiceProvider cCrypt = new System.Security.Cryptography.TripleDESCryptoServiceProvider()) {
                        byte[] btData = System.Convert.FromBase64String(pValue);
                        using (System.IO.MemoryStream mStream = new System.IO.MemoryStream(btData)) {
                            using (System.Security.Cryptography.CryptoStream crStream = new System.Security.Cryptography.CryptoStream(mStream, cCrypt.CreateDecryptor(EncKey, GetIV_192()), System.Security.Cryptography.CryptoStreamMode.Read)) {
                                using (System.IO.StreamReader ctrCRYPT = new System.IO.StreamReader(crStream)) {
                                    returnValue = ctrCRYPT.ReadToEnd();
                                }
                            }
                        }
                    }
                }
            } catch {
                returnValue = null;
            }

            return returnValue;
        }

        #region "RJ256"
        /// <summary>
        /// Rijndael with a 256-bit block and key in CBC mode with zero padding. The IV must
        /// therefore be 32 bytes. An empty array is returned unchanged instead of decrypted.
        /// </summary>
        public static byte[] DecryptRJ256(byte[] sEncrypted, byte[] key, byte[] IV) {
            if (sEncrypted.Length == 0)
                return sEncrypted;
            using (System.Security.Cryptography.RijndaelManaged rj = new System.Security.Cryptography.RijndaelManaged()) {
                // Zero padding adds no length marker, so the padding can only be removed by
                // stripping trailing zero bytes after decryption (TrimNullBytes). Real trailing
                // 0x00 bytes in the plaintext are lost as well.
                rj.Padding = System.Security.Cryptography.PaddingMode.Zeros;
                rj.Mode = System.Security.Cryptography.CipherMode.CBC;
                rj.KeySize = 256;
                rj.BlockSize = 256;
                using (System.Security.Cryptography.ICryptoTransform decryptor = rj.CreateDecryptor(key, IV)) {
                    // One byte larger than the ciphertext. The plaintext cannot be longer than the
                    // ciphertext, so the spare bytes stay zero and are trimmed away with the
                    // padding.
                    byte[] out_Renamed = new byte[sEncrypted.Length + 1];
                    using (System.IO.MemoryStream msDecrypt = new System.IO.MemoryStream(sEncrypted)) {
                        using (System.Security.Cryptography.CryptoStream csDecrypt = new System.Security.Cryptography.CryptoStream(msDecrypt, decryptor, System.Security.Cryptography.CryptoStreamMode.Read)) {
                            csDecrypt.Read(out_Renamed, 0, out_Renamed.Length);
                            return TrimNullBytes(out_Renamed);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Key and IV strings become bytes by ASCII, one byte per char; non-ASCII chars become '?'.
        /// The strings must therefore be exactly 32 ASCII chars for a 256-bit key and block.
        /// </summary>
        public static byte[] DecryptRJ256(byte[] sEncrypted, string prm_key, string prm_iv) {
            return DecryptRJ256(sEncrypted, System.Text.Encoding.ASCII.GetBytes(prm_key), System.Text.Encoding.ASCII.GetBytes(prm_iv));
        }
        /// <summary>
        /// Null or empty text gives string.Empty before the key strings are converted.
        /// </summary>
        public static string DecryptRJ256(string prm_text_to_decrypt, string prm_key, string prm_iv) {
            if (string.IsNullOrEmpty(prm_text_to_decrypt))
                return string.Empty;
            return DecryptRJ256(prm_text_to_decrypt, System.Text.Encoding.ASCII.GetBytes(prm_key), System.Text.Encoding.ASCII.GetBytes(prm_iv));
        }
        /// <summary>
        /// Expects Base64 as produced by the string EncryptRJ256. The decrypted bytes are read as
        /// UTF-8.
        /// </summary>
        public static string DecryptRJ256(string prm_text_to_decrypt, byte[] key, byte[] IV) {
            if (string.IsNullOrEmpty(prm_text_to_decrypt)) {
                return string.Empty;
            }

            byte[] sEncrypted = System.Convert.FromBase64String(prm_text_to_decrypt);
            byte[] fromEncrypt = DecryptRJ256(sEncrypted, key, IV);

            //strip off the trailing zeroes
            return System.Text.Encoding.UTF8.GetString(fromEncrypt).TrimEnd('\0');
        }

        /// <summary>
        /// Zero padding fills the last block up to a multiple of 32 bytes. For example, 40 input
        /// bytes give 64 output bytes, and 64 input bytes give exactly 64 with no extra block. An
        /// empty array is returned as is.
        /// </summary>
        public static byte[] EncryptRJ256(byte[] toEncrypt, byte[] key, byte[] IV) {
            if (toEncrypt.Length == 0)
                return toEncrypt;
            using (System.Security.Cryptography.RijndaelManaged rj = new System.Security.Cryptography.RijndaelManaged()) {
                rj.Padding = System.Security.Cryptography.PaddingMode.Zeros;
                rj.Mode = System.Security.Cryptography.CipherMode.CBC;
                rj.KeySize = 256;
                rj.BlockSize = 256;
                byte[] array;

                using (System.Security.Cryptography.ICryptoTransform encryptor = rj.CreateEncryptor(key, IV)) {
                    using (System.IO.MemoryStream msEncrypt = new System.IO.MemoryStream()) {
                        using (System.Security.Cryptography.CryptoStream csEncrypt = new System.Security.Cryptography.CryptoStream(msEncrypt, encryptor, System.Security.Cryptography.CryptoStreamMode.Write)) {
                            csEncrypt.Write(toEncrypt, 0, toEncrypt.Length);
                            // FlushFinalBlock writes the padded last block before ToArray reads
                            // the stream. Without it the final partial block would be missing.
                            csEncrypt.FlushFinalBlock();
                            array = msEncrypt.ToArray();
                            return array;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same ASCII key and IV conversion as the byte DecryptRJ256 overload, so both sides derive
        /// identical bytes from identical strings.
        /// </summary>
        public static byte[] EncryptRJ256(byte[] toEncrypt, string prm_key, string prm_iv) {
            return EncryptRJ256(toEncrypt, System.Text.Encoding.ASCII.GetBytes(prm_key), System.Text.Encoding.ASCII.GetBytes(prm_iv));
        }
        public static string EncryptRJ256(string prm_text_to_encrypt, string prm_key, string prm_iv) {
            if (string.IsNullOrEmpty(prm_text_to_encrypt))
                return string.Empty;
            return EncryptRJ256(prm_text_to_encrypt, System.Text.Encoding.ASCII.GetBytes(prm_key), System.Text.Encoding.ASCII.GetBytes(prm_iv));
        }
        /// <summary>
        /// UTF-8 bytes in and Base64 out, matching what DecryptRJ256(string, byte[], byte[])
        /// expects.
        /// </summary>
        public static string EncryptRJ256(string prm_text_to_encrypt, byte[] key, byte[] IV) {
            if (string.IsNullOrEmpty(prm_text_to_encrypt))
                return string.Empty;
            byte[] toEncrypt = System.Text.Encoding.UTF8.GetBytes(prm_text_to_encrypt);
            byte[] encrypted = EncryptRJ256(toEncrypt, key, IV);
            return System.Convert.ToBase64String(encrypted);
        }
        /// <summary>
        /// Walks back from the last index while bytes are zero, then copies the prefix. For
        /// example, [65,66,0,0] stops at j=1 and returns [65,66].
        /// </summary>
        private static byte[] TrimNullBytes(byte[] array) {
            int i = array.Length - 1;
            int j;
            for (j = i; array[j] == 0; j += -1) {
            }
            byte[] trimmed = new byte[j + 1];
            System.Array.Copy(array, trimmed, j + 1);
            return trimmed;
        }
        #endregion

        #region "AES 256"
        /// <summary>
        /// AES-256 in CBC mode with PKCS7 padding, returned as Base64. Output length is the input
        /// rounded up to the next 16-byte multiple, always adding at least one byte. For example,
        /// 20 input bytes give 32 bytes, which is 44 Base64 chars. Empty text still yields one
        /// 16-byte block.
        /// </summary>
        public static string EncryptAES256(string prm_text_to_encrypt, string prm_key)
        {
            string sEncrypted = prm_text_to_encrypt;
            byte[] btEncrypted;
            using (System.Security.Cryptography.AesCryptoServiceProvider aes = new System.Security.Cryptography.AesCryptoServiceProvider())
            {
                aes.Mode = System.Security.Cryptography.CipherMode.CBC;
                aes.KeySize = 256;
                // The key is the ASCII bytes of prm_key, so it must be exactly 32 ASCII chars.
                // Assigning a key of any other valid or invalid length changes or rejects the key
                // size set just above.
                aes.Key = System.Text.Encoding.ASCII.GetBytes(prm_key); 
                // The IV is a fresh array of the provider's IV length (16 bytes), with all
                // elements left at their default value. Equal text and key therefore always give
                // equal output.
                aes.IV = new byte[aes.IV.Length];
                aes.Padding = System.Security.Cryptography.PaddingMode.PKCS7;
                using (System.Security.Cryptography.ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    // Input is encoded as ASCII, so any non-ASCII char is replaced before
                    // encryption and cannot be recovered.
                    byte[] btInput = System.Text.Encoding.ASCII.GetBytes(sEncrypted);
                    byte[] btBuffer = new byte[btInput.Length + 32];
                    using (System.IO.MemoryStream oStream = new System.IO.MemoryStream())
                    {
                        using (System.Security.Cryptography.CryptoStream cStream = new System.Security.Cryptography.CryptoStream(oStream, encryptor, System.Security.Cryptography.CryptoStreamMode.Write))
                        {
                            cStream.Write(btInput, 0, btInput.Length);
                            cStream.FlushFinalBlock();
                            btEncrypted = oStream.ToArray();
                            return System.Convert.ToBase64String(btEncrypted);
                        }
                    }
                }
            }
        }
        #endregion

        #endregion

        #region "QueryString Encryption" (pour clb)

        /// <summary>
        /// Reverses EncryptQueryString: two hex digits per byte, then DES-decrypt with the
        /// configured 64-bit key and IV, then read as UTF-8. The array is allocated before the try,
        /// with Length/2 bytes, because the -1 and +1 cancel.
        /// </summary>
        public static string DecryptQueryString(string stringToDecrypt) {
            byte[] inputByteArray = new byte[stringToDecrypt.Length / 2 - 1 + 1];

            try {

                //something like : stringToDecrypt = "AF37E244B4228440". convert from hex to int
                for (int x = 0; x <= stringToDecrypt.Length - 1; x += 2) {
                    int index;
                    if (x == 0) {
                        index = 0;
                    } else {
                        index = x / 2;
                    }

                    inputByteArray[index] = byte.Parse(stringToDecrypt.Substring(x, 2),
                    System.Globalization.NumberStyles.HexNumber);
                }

                // The decryptor runs in write mode into a MemoryStream. FlushFinalBlock checks and
                // removes the padding, and wrong key or corrupt data throws there.
                using (System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider()) {

                    using (System.IO.MemoryStream ms = new System.IO.MemoryStream()) {
                        using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, des.CreateDecryptor(GetKEY_64(), GetIV_64()), System.Security.Cryptography.CryptoStreamMode.Write)) {
                            cs.Write(inputByteArray, 0, inputByteArray.Length);
                            cs.FlushFinalBlock();

                            System.Text.Encoding encoding = System.Text.Encoding.UTF8;

                            //give back the ok result
                            return encoding.GetString(ms.ToArray());
                        }
                    }
                }

            } catch (System.Exception) {
                // Any parse, configuration or decryption failure gives "", the same as a value
                // that decrypted to empty text.
                return string.Empty;
            }
        }

        /// <summary>
        /// DES-encrypts the UTF-8 text and writes each ciphertext byte as two uppercase hex digits.
        /// A byte 10 becomes "0A", so the output stays URL-safe. Output is always a multiple of 16
        /// hex chars, and empty text gives 16 from one padding block. Null input throws inside the
        /// try and gives "".
        /// </summary>
        public static string EncryptQueryString(string stringToEncrypt) {
            try {
                using (System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider()) {
                    byte[] inputByteArray = System.Text.Encoding.UTF8.GetBytes(stringToEncrypt);

                    using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream()) {
                        using (System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(memoryStream, des.CreateEncryptor(GetKEY_64(), GetIV_64()), System.Security.Cryptography.CryptoStreamMode.Write)) {
                            cs.Write(inputByteArray, 0, inputByteArray.Length);
                            cs.FlushFinalBlock();

                            string str = string.Empty;
                            foreach (byte b in memoryStream.ToArray()) {
                                str += string.Format("{0:X2}", b);
                            }

                            return str;
                        }
                    }
                }
            } catch (System.Exception) {
                return string.Empty;
            }
        }

        #endregion

        #region "API Parameter Encryption"
        /// <summary>
        /// TripleDES where the key is the secret stretched to 24 bytes by CreateKey, and the IV
        /// bytes come from CreateKey applied to the decimal text of userid. Decryption needs the
        /// same secret and user id.
        /// </summary>
        public static string EncryptAPIParameter(string secretkey, int userid, string pValue)
        {
            string returnValue = "";
            try
            {
                if (!(string.IsNullOrEmpty(pValue)))
                {
                    using (System.Security.Cryptography.TripleDESCryptoServiceProvider cCrypt = new System.Security.Cryptography.TripleDESCryptoServiceProvider())
                    {
                        using (System.IO.MemoryStream mStream = new System.IO.MemoryStream())
                        {
                            using (System.Security.Cryptography.CryptoStream crStream = new System.Security.Cryptography.CryptoStream(mStream, cCrypt.CreateEncryptor(CreateKey(secretkey), CreateKey(userid.ToString())), System.Security.Cryptography.CryptoStreamMode.Write))
                            {
                                using (System.IO.StreamWriter ctrCRYPT = new System.IO.StreamWriter(crStream))
                                {
                                    ctrCRYPT.Write(pValue);
                                    ctrCRYPT.Flush();
                                    crStream.FlushFinalBlock();
                                    mStream.Flush();
                                    // Same Length-bounded Base64 of the buffer as Encrypt.
                                    returnValue = System.Convert.ToBase64String(mStream.GetBuffer(), 0, (int)mStream.Length);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception) {
                returnValue = null;
            }
            // Base64 can contain '+', '/' and '=', so the result is URL-encoded for use in a query
            // string. Empty input stays "", and a caught failure passes null into UrlEncode.
            return System.Web.HttpUtility.UrlEncode(returnValue);
        }

        /// <summary>
        /// Use this overload only on values that still carry their URL encoding. If the value was
        /// already decoded, a second decode turns '+' into space and breaks the Base64.
        /// DecryptNonUrlEncodedAPIParameter is the overload for that case.
        /// </summary>
        public static string DecryptAPIParameter(string secretkey, int userid, string pValue)
        {
            pValue = System.Web.HttpUtility.UrlDecode(pValue);
            return DecryptNonUrlEncodedAPIParameter(secretkey, userid, pValue);
        }

        /// <summary>
        /// Null or empty input and every failure (bad Base64, wrong secret or user id, bad padding)
        /// all end as "".
        /// </summary>
        public static string DecryptNonUrlEncodedAPIParameter(string secretkey, int userid, string pValue)
        {
            string returnValue = "";
            try
            {
                if (!(string.IsNullOrEmpty(pValue)))
                {
                    using (System.Security.Cryptography.TripleDESCryptoServiceProvider cCrypt = new System.Security.Cryptography.TripleDESCryptoServiceProvider())
                    {
                        byte[] btData = System.Convert.FromBase64String(pValue);
                        using (System.IO.MemoryStream mStream = new System.IO.MemoryStream(btData))
                        {
                            using (System.Security.Cryptography.CryptoStream crStream = new System.Security.Cryptography.CryptoStream(mStream, cCrypt.CreateDecryptor(CreateKey(secretkey), CreateKey(userid.ToString())), System.Security.Cryptography.CryptoStreamMode.Read))
                            {
                                using (System.IO.StreamReader ctrCRYPT = new System.IO.StreamReader(crStream))
                                {
                                    returnValue = ctrCRYPT.ReadToEnd();
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                returnValue = null;
            }

            if (returnValue == null)
                return "";
            else
                return returnValue;
        }

        /// <summary>
        /// A 24-byte result suits a TripleDES key.
        /// </summary>
        public static byte[] CreateKey(string secretkey)
        {
            return CreateKey(secretkey, 24);
        }
        /// <summary>
        /// Copies the ASCII bytes of secretkey, truncated or extended to keySizeInBytes. A missing
        /// position i is filled with the byte value i. Example: "abc" with size 5 gives
        /// [97,98,99,3,4], and user id 42 gives [52,50,2,3,...,23]. A size of zero or less throws
        /// ArgumentException.
        /// </summary>
        public static byte[] CreateKey(string secretkey, int keySizeInBytes)
        {
            if (keySizeInBytes <= 0)
            {
                throw new ArgumentException("keySizeInBytes must be greater than 0.");
            }
            byte[] output = new byte[keySizeInBytes];
            byte[] temp = System.Text.Encoding.ASCII.GetBytes(secretkey);
            
            for (int i = 0; i < keySizeInBytes; i++)
            {
                byte b = 0;

                if (temp.Length > i)
                {
                    b = temp[i];
                }
                else
                {
                    b = (byte)i;
                }

                output[i] = b;
            }

            return output;
        }

        #endregion


        /// <summary>
        /// SHA-1 of the UTF-8 bytes as 40 uppercase hex chars. Equal strings always produce equal
        /// output.
        /// </summary>
        public static string GetSHA1Hash(string value)
        {
            using (System.Security.Cryptography.SHA1 sha = System.Security.Cryptography.SHA1.Create())
            {
                byte[] crypto = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(value));
                System.Text.StringBuilder sb = new System.Text.StringBuilder(100);
                for (int i = 0; i < crypto.Length; i++)
                {
                    // Lowercase "x2" followed by ToUpperInvariant gives the same text as "X2", two
                    // digits per byte.
                    sb.Append(crypto[i].ToString("x2").ToUpperInvariant());
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// MD5 of the UTF-8 bytes as 32 uppercase hex chars, built the same way as GetSHA1Hash.
        /// </summary>
        public static string GetMD5Hash(string value)
        {
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] crypto = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(value));
                System.Text.StringBuilder sb = new System.Text.StringBuilder(100);
                for (int i = 0; i < crypto.Length; i++)
                {
                    sb.Append(crypto[i].ToString("x2").ToUpperInvariant());
                }
                return sb.ToString();
            }
        }

    }

    public class FieldContent {


        /// <summary>
        /// Ordinal ignore-case equality with "yes": "YES" and "Yes" give true. Null gives false,
        /// because String.Compare orders null before any string. Surrounding spaces are not
        /// trimmed.
        /// </summary>
        public static bool IsValueYes(string value) {
            // Renvoi un boolean pour " yes" en tant que clé d'enum ouvert

            return String.Compare(value, "yes", StringComparison.OrdinalIgnoreCase) == 0;
        }
    }

}
