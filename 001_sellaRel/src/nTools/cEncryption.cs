/*
 * Symmetric encryption and hashing helpers that turn strings or bytes into Base64, hex or
 * URL-encoded ciphertext and back, using DES, TripleDES, 256-bit-block Rijndael and AES, plus
 * SHA-1 and MD5 hex digests. The methods share no state except the static key and IV arrays
 * declared first. A value can only be read back by the counterpart of the method that produced it,
 * with the same key material. The API-parameter pair derives its key and IV on each call through
 * CreateKey, from a secret and a user id. Most decrypt methods catch failures and return an empty
 * string or null, while the Rijndael and AES methods let exceptions reach the caller.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml.XPath;


namespace sellaRel.nTools {
    public static class cEncryption {
        /// <summary>
        /// KEY_64 and IV_64 feed the DES methods: Encrypt, Decrypt and the query-string pair.
        /// KEY_192 is the default TripleDES key. IV_192 is the IV of every EncryptTripleDES and
        /// DecryptTripleDES call, including calls given their own key. Changing any byte stops
        /// these methods from reading ciphertext made with the old values.
        /// </summary>
        private static readonly byte[] KEY_64 = new byte[8] { 1, 2, 3, 4, 5, 6, 7, 8 };
        private static readonly byte[] IV_64 = new byte[8] { 8, 7, 6, 5, 4, 3, 2, 1 };
        private static readonly byte[] KEY_192 = new byte[24] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24 };
        private static readonly byte[] IV_192 = new byte[24] { 24, 23, 22, 21, 20, 19, 18, 17, 16, 15, 14, 13, 12, 11, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1 };

        /// <summary>
        /// DES-encrypts the text and returns Base64. Empty input gives an empty result, and unlike
        /// Decrypt nothing is caught here.
        /// </summary>
        public static string Encrypt(string pValue) {
            string lEncryptString = "";
            if (pValue != "") {
                using (DESCryptoServiceProvider DES = new DESCryptoServiceProvider()) {
                    using (System.IO.MemoryStream mStream = new System.IO.MemoryStream()) {
                        using (CryptoStream cStream = new CryptoStream(mStream, DES.CreateEncryptor(KEY_64, IV_64), CryptoStreamMode.Write)) {
                            using (StreamWriter sWriter = new StreamWriter(cStream)) {
                                sWriter.Write(pValue);
                                // Flush pushes the writer's buffered UTF-8 bytes into the
                                // CryptoStream, and FlushFinalBlock then writes the padded last
                                // block; reading the memory stream before either step would lose
                                // trailing bytes.
                                sWriter.Flush();
                                cStream.FlushFinalBlock();
                                mStream.Flush();
                                // GetBuffer can be longer than the data written, so only the first
                                // Length bytes are encoded. For example, 5-character ASCII text
                                // pads to one 8-byte block, giving 12 Base64 characters.
                                lEncryptString = Convert.ToBase64String(mStream.GetBuffer(), 0, Convert.ToInt32(mStream.Length));
                            }
                        }
                    }
                }
            }
            return lEncryptString;
        }

        /// <summary>
        /// Reverses Encrypt. Any failure, such as malformed Base64 or a padding error, is caught
        /// and yields an empty string, so callers cannot tell bad input from an empty value.
        /// </summary>
        public static string Decrypt(string pValue) {
            string lDecryptString = "";
            try {
                if (pValue != "") {
                    using (DESCryptoServiceProvider DES = new DESCryptoServiceProvider()) {
                        byte[] buffer = Convert.FromBase64String(pValue);
                        using (System.IO.MemoryStream mStream = new System.IO.MemoryStream(buffer)) {
                            using (CryptoStream cryptoStream = new CryptoStream(mStream, DES.CreateDecryptor(KEY_64, IV_64), CryptoStreamMode.Read)) {
                                using (StreamReader srDecrypt = new StreamReader(cryptoStream)) {
                                    lDecryptString = srDecrypt.ReadToEnd();
                                }
                            }
                        }
                    }
                }
            } catch (Exception) {
                lDecryptString = "";
            }
            return lDecryptString;
        }

        /// <summary>
        /// Uses the built-in KEY_192; a failure returns null.
        /// </summary>
        public static string EncryptTripleDES(string pValue) {
            return EncryptTripleDES(KEY_192, pValue);
        }

        /// <summary>
        /// Maps the null returned on failure or on empty input to an empty string.
        /// </summary>
        public static string DecryptTripleDES(string pValue) {
            return DecryptTripleDES(KEY_192, pValue) ?? "";
        }

        /// <summary>
        /// EncKey must be a key TripleDES accepts (16 or 24 bytes). A rejected key throws inside
        /// the try and makes the method return null, while null or empty input returns an empty
        /// string, so the two cases stay distinguishable.
        /// </summary>
        public static string EncryptTripleDES(byte[] EncKey, string pValue) {
            string lEncryptString = "";
            try {
                if (!string.IsNullOrEmpty(pValue)) {
                    using (TripleDESCryptoServiceProvider des3 = new TripleDESCryptoServiceProvider()) {
                        using (MemoryStream mStream = new MemoryStream()) {
                            using (CryptoStream cStream = new CryptoStream(mStream, des3.CreateEncryptor(EncKey, IV_192), CryptoStreamMode.Write)) {
                                using (StreamWriter sWriter = new StreamWriter(cStream)) {
                                    sWriter.Write(pValue);
                                    sWriter.Flush();
                                    cStream.FlushFinalBlock();
                                    mStream.Flush();
                                    lEncryptString = Convert.ToBase64String(mStream.GetBuffer(), 0, (int)mStream.Length);
                                }
                            }
                        }
                    }
                }
            } catch (Exception) {
                lEncryptString = null;
            }
            return lEncryptString;
        }

        /// <summary>
        /// Unlike the one-argument overload, this returns null both for empty input and for any
        /// failure, such as bad Base64, a wrong key or a padding error.
        /// </summary>
        public static string DecryptTripleDES(byte[] EncKey, string pValue) {
            string lDecryptString = null;
            try {
                if (!string.IsNullOrEmpty(pValue)) {
                    using (TripleDESCryptoServiceProvider des3 = new TripleDESCryptoServiceProvider()) {
                        var buffer = Convert.FromBase64String(pValue);
                        using (var stream = new MemoryStream(buffer)) {
                            using (CryptoStream cryptoStream = new CryptoStream(stream, des3.CreateDecryptor(EncKey, IV_192), CryptoStreamMode.Read)) {
                                using (StreamReader reader = new StreamReader(cryptoStream)) {
                                    lDecryptString = reader.ReadToEnd();
                                }
                            }
                        }
                    }
                }
            } catch {
                lDecryptString = null;
            }
            return lDecryptString;
        }


        /// <summary>
        /// The key and IV strings become their ASCII bytes, one byte per character, so 32-character
        /// strings give the 32-byte key and IV the byte overload needs. Non-ASCII characters become
        /// '?' bytes.
        /// </summary>
        public static string DecryptRJ256(string prm_text_to_decrypt, string prm_key, string prm_iv) {

            if (string.IsNullOrEmpty(prm_text_to_decrypt))
                return string.Empty;
            else
                return DecryptRJ256(
                    prm_text_to_decrypt,
                    Encoding.ASCII.GetBytes(prm_key),
                    Encoding.ASCII.GetBytes(prm_iv));
        }


        /// <summary>
        /// 32 bytes key
        /// 32 bytes IV
        /// </summary>
        public static string DecryptRJ256(string prm_text_to_decrypt, byte[] key, byte[] IV) {
            // Uses Rijndael with a 256-bit block, which is not AES. It reads data made with the
            // same block size, key, IV and zero padding, such as EncryptRJ256 output.
            if (string.IsNullOrEmpty(prm_text_to_decrypt))
                return string.Empty;
            else {
                using (var myRijndael = new RijndaelManaged()) {
                    myRijndael.Padding = PaddingMode.Zeros;
                    myRijndael.Mode = CipherMode.CBC;
                    // Both sizes are set before CreateDecryptor, so the IV passed in must be 32
                    // bytes to match the block.
                    myRijndael.KeySize = 256;
                    myRijndael.BlockSize = 256;

                    ICryptoTransform decryptor = myRijndael.CreateDecryptor(key, IV);
                    try {
                        // Malformed Base64 throws FormatException to the caller; the finally block
                        // still disposes the decryptor.
                        byte[] encrypted = Convert.FromBase64String(prm_text_to_decrypt);

                        int len = encrypted.Length;
                        // Plaintext is never longer than the zero-padded ciphertext, so one extra
                        // byte always leaves room. For example, 64 ciphertext bytes (two blocks)
                        // get a 65-byte buffer.
                        byte[] decrypted = new byte[len + 1];

                        using (var msDecrypt = new MemoryStream(encrypted)) {
                            using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read)) {
                                // A single Read call fills the buffer, and any bytes it does not
                                // write stay zero.
                                csDecrypt.Read(decrypted, 0, decrypted.Length);
                                // Zero padding leaves NUL bytes after the text. TrimEnd removes
                                // them along with the unused buffer tail, so a plaintext that
                                // itself ended in NUL characters loses them.
                                return Encoding.UTF8.GetString(decrypted).TrimEnd('\0');

                            } // using
                        } // using
                    } // try
                    finally {
                        if (decryptor != null)
                            decryptor.Dispose();
                    } // try..finally
                } // using
            } // if
        }


        /// <summary>
        /// Converts the key and IV the same way as the matching DecryptRJ256 overload.
        /// </summary>
        public static string EncryptRJ256(string prm_text_to_encrypt, string prm_key, string prm_iv) {
            if (string.IsNullOrEmpty(prm_text_to_encrypt))
                return string.Empty;
            else
                return EncryptRJ256(
                prm_text_to_encrypt,
                Encoding.ASCII.GetBytes(prm_key),
                Encoding.ASCII.GetBytes(prm_iv));
        }


        /// <summary>
        /// 32 bytes key
        /// 32 bytes IV
        /// </summary>
        public static string EncryptRJ256(string prm_text_to_encrypt, byte[] key, byte[] IV) {
            // Encodes the text as UTF-8, encrypts it with 256-bit-block Rijndael in CBC mode and
            // returns Base64. Null or empty text returns an empty string without using the key.
            if (string.IsNullOrEmpty(prm_text_to_encrypt))
                return string.Empty;
            else {
                using (var myRijndael = new RijndaelManaged()) {
                    // Zero padding fills the last 32-byte block with zeros. For example, 5 bytes
                    // of text become 32 ciphertext bytes and 44 Base64 characters, and
                    // DecryptRJ256 strips the zeros off again.
                    myRijndael.Padding = PaddingMode.Zeros;
                    myRijndael.Mode = CipherMode.CBC;
                    myRijndael.KeySize = 256;
                    myRijndael.BlockSize = 256;
                    byte[] encrypted;

                    ICryptoTransform encryptor = myRijndael.CreateEncryptor(key, IV);
                    try {
                        using (var msEncrypt = new MemoryStream()) {
                            using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write)) {
                                byte[] toEncrypt = Encoding.UTF8.GetBytes(prm_text_to_encrypt);
                                csEncrypt.Write(toEncrypt, 0, toEncrypt.Length);
                                // FlushFinalBlock must run before ToArray so that the padded last
                                // block is in the memory stream.
                                csEncrypt.FlushFinalBlock();
                                encrypted = msEncrypt.ToArray();

                                return Convert.ToBase64String(encrypted);
                            } // using
                        } // using
                    } // try
                    finally {
                        if (encryptor != null)
                            encryptor.Dispose();
                    } // finally
                } // using
            } // if
        }

        /// <summary>
        /// Encrypts the ASCII bytes of the text with AES in CBC mode and PKCS7 padding, and returns
        /// Base64. There is no empty check: empty text still yields one full 16-byte block, and
        /// null text throws.
        /// </summary>
        public static string EncryptAES256(string prm_text_to_encrypt, string prm_key) {
            string _result = prm_text_to_encrypt;

            using (var myAes = new AesCryptoServiceProvider()) {
                myAes.Mode = CipherMode.CBC;
                myAes.KeySize = 256;
                // Assigning Key sets the real key length. A key string that does not give 16, 24
                // or 32 bytes makes this assignment throw.
                myAes.Key = System.Text.Encoding.ASCII.GetBytes(prm_key);
                // The IV is replaced by a newly allocated array of the same length (16 bytes for
                // AES). Every call therefore uses the same IV, and equal inputs give equal
                // outputs.
                myAes.IV = new byte[myAes.IV.Length];
                myAes.Padding = PaddingMode.PKCS7;

                using (ICryptoTransform encryptor = myAes.CreateEncryptor()) {
                    byte[] encrypted;
                    byte[] toEncrypt = Encoding.ASCII.GetBytes(_result);
                    // buffer is used only for its Length, as the initial capacity of the memory
                    // stream.
                    byte[] buffer = new byte[toEncrypt.Length + 32];
                    using (MemoryStream msEncrypt = new MemoryStream(buffer.Length)) {
                        using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write)) {
                            csEncrypt.Write(toEncrypt, 0, toEncrypt.Length);
                            csEncrypt.FlushFinalBlock();
                            // PKCS7 always adds 1 to 16 bytes. For example, 10 characters give 16
                            // bytes (24 Base64 characters), and 16 characters give 32 bytes (44
                            // Base64 characters).
                            encrypted = msEncrypt.ToArray();
                            return Convert.ToBase64String(encrypted);
                        } // using
                    } // using
                } // using
            } // using
        }

        /// <summary>
        /// Reverses EncryptQueryString: it parses two hex digits per byte, DES-decrypts the bytes
        /// with KEY_64 and IV_64, and decodes the result as UTF-8.
        /// </summary>
        public static string DecryptQueryString(string stringToDecrypt) {
            // The array length works out to Length / 2; for example, "0A1B" gives 2 bytes. A null
            // argument throws here, before the try.
            byte[] bytes = new byte[((stringToDecrypt.Length / 2) - 1) + 1];
            try {
                int num;
                for (int i = 0; i <= (stringToDecrypt.Length - 1); i += 2) {
                    // Both branches equal i / 2, so i = 0, 2, 4 map to bytes 0, 1, 2. With an
                    // odd-length string the last Substring runs past the end. That exception, like
                    // bad hex or a padding error, makes the method return an empty string.
                    if (i == 0) {
                        num = 0;
                    }
                    else {
                        num = i / 2;
                    }
                    bytes[num] = byte.Parse(stringToDecrypt.Substring(i, 2), System.Globalization.NumberStyles.HexNumber);
                }
                using (DESCryptoServiceProvider provider = new DESCryptoServiceProvider()) {
                    using (MemoryStream stream = new MemoryStream()) {
                        // The decryptor runs in Write mode, so FlushFinalBlock must come before
                        // stream.ToArray to strip the padding and emit the last block.
                        using (CryptoStream stream2 = new CryptoStream(stream, provider.CreateDecryptor(KEY_64, IV_64), CryptoStreamMode.Write)) {
                            stream2.Write(bytes, 0, bytes.Length);
                            stream2.FlushFinalBlock();
                            Encoding enc = Encoding.UTF8;
                            return enc.GetString(stream.ToArray());
                        }
                    }
                }
            }
            catch (Exception) {
                return string.Empty;
            }
        }

        /// <summary>
        /// DES-encrypts the UTF-8 text with KEY_64 and IV_64 and returns uppercase hex, two
        /// characters per ciphertext byte. For example, 5 bytes of text pad to 8 bytes, giving 16
        /// hex characters.
        /// </summary>
        public static string EncryptQueryString(string stringToEncrypt) {
            try {
                using (DESCryptoServiceProvider provider = new DESCryptoServiceProvider()) {
                    byte[] inputByteArray = Encoding.UTF8.GetBytes(stringToEncrypt);
                    using (MemoryStream stream = new MemoryStream()) {
                        using (CryptoStream stream2 = new CryptoStream(stream, provider.CreateEncryptor(KEY_64, IV_64), CryptoStreamMode.Write)) {
                            stream2.Write(inputByteArray, 0, inputByteArray.Length);
                            stream2.FlushFinalBlock();
                            string str = string.Empty;
                            byte[] buffer = stream.ToArray();
                            for (int i = 0; i < buffer.Length; i++) {
                                byte num2 = buffer[i];
                                str = str + string.Format("{0:X2}", num2);
                            }
                            return str;
                        }
                    }
                }
            }
            catch (Exception exception1) {
                // On failure the exception's message text is returned as the result instead of hex
                // digits.
                return exception1.Message;
            }
        }




        /// <summary>
        /// The TripleDES key comes from CreateKey(secretkey) and the IV from CreateKey of the user
        /// id's decimal text. The same value encrypted for two users gives different ciphertext,
        /// and decryption needs both the same secret and the same user id.
        /// </summary>
        public static string EncryptAPIParameter(string secretkey, int userid, string pValue) {
            string lEncryptString = "";
            try {
                if (!string.IsNullOrEmpty(pValue)) {
                    using (TripleDESCryptoServiceProvider des3 = new TripleDESCryptoServiceProvider()) {
                        using (MemoryStream mStream = new MemoryStream()) {
                            using (CryptoStream cStream = new CryptoStream(mStream, des3.CreateEncryptor(CreateKey(secretkey), CreateKey(userid.ToString())), CryptoStreamMode.Write)) {
                                using (StreamWriter sWriter = new StreamWriter(cStream)) {
                                    sWriter.Write(pValue);
                                    sWriter.Flush();
                                    cStream.FlushFinalBlock();
                                    mStream.Flush();
                                    lEncryptString = Convert.ToBase64String(mStream.GetBuffer(), 0, (int)mStream.Length);
                                }
                            }
                        }
                    }
                }
            } catch (Exception) {
                // After a failure the value is null, and that null still goes through UrlEncode.
                lEncryptString = null;
            }
            // URL-encoding keeps the Base64 characters '+', '/' and '=' intact in a query string.
            return System.Web.HttpUtility.UrlEncode(lEncryptString);
        }

        /// <summary>
        /// Undoes the UrlEncode step of EncryptAPIParameter. A value that has already been
        /// URL-decoded belongs in DecryptNonUrlEncodedAPIParameter, because a second decode turns
        /// Base64 '+' characters into spaces.
        /// </summary>
        public static string DecryptAPIParameter(string secretkey, int userid, string pValue) {
            pValue = System.Web.HttpUtility.UrlDecode(pValue);
            return  DecryptNonUrlEncodedAPIParameter(secretkey, userid, pValue);
        }

        /// <summary>
        /// Derives the key and IV the same way as EncryptAPIParameter. Empty input, bad Base64 and
        /// decryption errors all return an empty string.
        /// </summary>
        public static string DecryptNonUrlEncodedAPIParameter(string secretkey, int userid, string pValue) {
            string lDecryptString = null;
            try {
                if (!string.IsNullOrEmpty(pValue)) {
                    using (TripleDESCryptoServiceProvider des3 = new TripleDESCryptoServiceProvider()) {
                        var buffer = Convert.FromBase64String(pValue);
                        using (var stream = new MemoryStream(buffer)) {
                            using (CryptoStream cryptoStream = new CryptoStream(stream, des3.CreateDecryptor(CreateKey(secretkey), CreateKey(userid.ToString())), CryptoStreamMode.Read)) {
                                using (StreamReader reader = new StreamReader(cryptoStream)) {
                                    lDecryptString = reader.ReadToEnd();
                                }
                            }
                        }
                    }
                }
            } catch {
                lDecryptString = null;
            }
            return lDecryptString ?? "";
        }


        public static byte[] CreateKey(string secretkey) {
            // 24 bytes is the TripleDES key length. The API-parameter methods use this overload
            // for both key and IV; for example, user id 42 gives '4', '2', then bytes 2 to 23.
            return CreateKey(secretkey, 24);
        }

        /// <summary>
        /// Builds a fixed-length key from the secret's ASCII bytes. It copies the first
        /// keySizeInBytes bytes and fills every position past the end of the secret with its own
        /// index. For example, "abc" at 24 bytes gives 'a', 'b', 'c', then bytes 3, 4 ... 23, and a
        /// secret longer than 24 characters is cut to its first 24.
        /// </summary>
        public static byte[] CreateKey(string secretkey, int keySizeInBytes) {
            if (keySizeInBytes <= 0)
                throw new ArgumentException("keySizeInBytes must be greater than 0.");


            byte[] key = new byte[keySizeInBytes];
            byte[] bSecret = System.Text.Encoding.ASCII.GetBytes(secretkey);

            for (int i = 0; i < keySizeInBytes; i++) {
                byte keybyte = 0;
                if (bSecret.Length > i) {
                    keybyte = bSecret[i];
                } else {
                    keybyte = (byte)i;
                }
                key[i] = keybyte;
            }
            return key;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the value with SHA-1 and writes each of the 20 hash bytes as
        /// two uppercase hex digits, giving 40 characters. A null value throws.
        /// </summary>
        public static string GetSHA1Hash(string value) {
            using (var sha = SHA1.Create()) {
                byte[] data = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(value));
                string sReturn = "";
                for (int i = 0; i < data.Length; i++) {
                    sReturn += data[i].ToString("x2").ToUpperInvariant();
                }
                return sReturn;
            }
        }

        /// <summary>
        /// Works like GetSHA1Hash but with MD5, giving 16 bytes and 32 hex characters.
        /// </summary>
        public static string GetMD5Hash(string value) {
            using (var md5 = MD5.Create()) {
                byte[] data = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(value));
                string sReturn = "";
                for (int i = 0; i < data.Length; i++) {
                    sReturn += data[i].ToString("x2").ToUpperInvariant();
                }
                return sReturn;
            }
        }

        // Members that only Blocks_Records_Controls_c_record_Head_header.ascx_1x1__fr-CA_.cs.cs had (that copy stays out of the build).
        public static byte[] DecryptRJ256(byte[] sEncrypted, byte[] key, byte[] IV) {
            // Byte-array form of DecryptRJ256, with the same 256-bit-block Rijndael settings,
            // returning raw plaintext bytes. An empty input comes back as the same array instance,
            // and nothing is caught.
            if (sEncrypted.Length == 0)
                return sEncrypted;
            using (System.Security.Cryptography.RijndaelManaged rj = new System.Security.Cryptography.RijndaelManaged()) {
                rj.Padding = System.Security.Cryptography.PaddingMode.Zeros;
                rj.Mode = System.Security.Cryptography.CipherMode.CBC;
                rj.KeySize = 256;
                rj.BlockSize = 256;
                using (System.Security.Cryptography.ICryptoTransform decryptor = rj.CreateDecryptor(key, IV)) {
                    // The byte past the ciphertext length stays zero, since the plaintext is never
                    // longer than the ciphertext, so TrimNullBytes always has a trailing zero to
                    // strip.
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
        public static byte[] DecryptRJ256(byte[] sEncrypted, string prm_key, string prm_iv) {
            return DecryptRJ256(sEncrypted, System.Text.Encoding.ASCII.GetBytes(prm_key), System.Text.Encoding.ASCII.GetBytes(prm_iv));
        }
        /// <summary>
        /// Encrypts raw bytes with the same settings as the string EncryptRJ256 and returns the
        /// ciphertext bytes without Base64. An empty input comes back as the same array instance.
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
                            csEncrypt.FlushFinalBlock();
                            array = msEncrypt.ToArray();
                            return array;
                        }
                    }
                }
            }
        }
        public static byte[] EncryptRJ256(byte[] toEncrypt, string prm_key, string prm_iv) {
            return EncryptRJ256(toEncrypt, System.Text.Encoding.ASCII.GetBytes(prm_key), System.Text.Encoding.ASCII.GetBytes(prm_iv));
        }
        /// <summary>
        /// Scans back from the last byte while bytes are zero, then copies everything up to the
        /// last nonzero one; for example, {65, 66, 0, 0} gives {65, 66}. The array must hold at
        /// least one nonzero byte for the scan to stop inside it.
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
    }
}
