/*
 * Changes and sets user passwords and builds the strings that are stored for them. A change or set
 * first loads the user's password rules and checks the new password's length and digit count
 * against them. Only if those checks pass is the password hashed and handed to a store: the web
 * service for WH users, or the school's database provider otherwise. The store's integer reply is
 * mapped to PasswordUpdateResultEnum by one shared converter. There are two hash forms: an
 * unsalted SHA-1 hex of the password plus the user id, and a random-salted SHA-256 or scrypt form
 * used when a hash type is given.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
#region WH users
using sellaRel.calrelio; // for web service authentication through Web Reference "calrelio"
#endregion
using quateBex;

namespace sellaRel.nSecurity
{
    /// <summary>
    /// The three properties are plain holders with no checks; all other members are static and
    /// share no fields.
    /// </summary>
    public class UserPassword
    {


        #region Properties
        string _p_word;
        public string p_word
        {
            get { return _p_word; }
            set { _p_word = value; }
        }

        DateTime _eff_date;
        public DateTime eff_date
        {
            get { return _eff_date; }
            set { _eff_date = value; }
        }

        bool _is_current;
        public bool is_current
        {
            get { return _is_current; }
            set { _is_current = value; }
        }
        #endregion

        /// <summary>
        /// None means either that the store was not called or that it returned a code the converter
        /// does not know. These numbers are not the store's codes;
        /// ConvertDbCodeToPasswordUpdateResultEnum translates those.
        /// </summary>
        public enum PasswordUpdateResultEnum : int { None = -1, Success = 0, CurrentDoesNotMatch = 1, InvalidLength = 2, NotEnoughNumbers = 3, InvalidReuse =4 }

        /// <summary>
        /// Rejects a null or empty current or new password with cBLException before anything else.
        /// It then loads the rules from the web service or the database, as WHUser says, and lets
        /// CheckPasswordUpdateRules do the work. The rules may come back null, in which case no
        /// strength check is made.
        /// </summary>
        public static PasswordUpdateResultEnum UserPasswordUpdate(int SchoolID, int UserID, bool WHUser, string CurrentPassword, string NewPassword,  int CreatedByUserID)
        {
            cLogger.LogBLAction(SchoolID, 0, "UserPassword.UserPasswordUpdate", clEnum.cEnum.ActionType.BLL);

            if (string.IsNullOrEmpty(CurrentPassword) || string.IsNullOrEmpty(NewPassword))
            {
                throw new sellaRel.nBlExceptions.cBLException("Current and New passwords are required.");
            }
            UserPasswordRules objUserPasswordRules;
            objUserPasswordRules = UserPasswordRules.UserPasswordRulesGet(SchoolID, UserID, WHUser);

            return CheckPasswordUpdateRules(SchoolID, UserID, WHUser, CurrentPassword, NewPassword, CreatedByUserID, objUserPasswordRules);
        }

        public static PasswordUpdateResultEnum CheckPasswordUpdateRules(int SchoolID, int UserID, bool WHUser, string CurrentPassword, string NewPassword, int CreatedByUserID, UserPasswordRules objUserPasswordRules)
        {
            
            // Reuse count sent to the store; it stays 0 when no rules object was loaded.
            int iCheck = 0;

            PasswordUpdateResultEnum eResult = PasswordUpdateResultEnum.None;
            


            // With no rules object the strength checks are skipped and eResult stays None, so the
            // change goes straight to the store.
            if (objUserPasswordRules != null)
            {
                // ValidatePasswordStrength may run twice here. It returns Success rather than None
                // on a pass, so a pass is written back as None so that the store call below is
                // made.
                if (objUserPasswordRules.ValidatePasswordStrength(NewPassword) == UserPasswordRules.PasswordStrengthEnum.InvalidLength)
                {
                    eResult = PasswordUpdateResultEnum.InvalidLength;
                }
                else if (objUserPasswordRules.ValidatePasswordStrength(NewPassword) == UserPasswordRules.PasswordStrengthEnum.NotEnoughNumbers)
                {
                    eResult = PasswordUpdateResultEnum.NotEnoughNumbers;
                }
                else
                {
                    eResult = PasswordUpdateResultEnum.None;
                }
                 
            }

            // Only a password that passed or skipped the rules is hashed and sent; a rule failure
            // is returned as it is.
            if (eResult == PasswordUpdateResultEnum.None)
            {
                if (objUserPasswordRules != null)
                {
                    iCheck = objUserPasswordRules.reuse;
                }

                // Both hashes use the user-id SHA-1 form, never the salted form, so the current
                // password's hash is the same string on every call.
                string strCurrentPasswordHash = GeneratePasswordHash(CurrentPassword, UserID);
                string strNewPasswordHash = GeneratePasswordHash(NewPassword, UserID);
                Int32 iUpdate;
                if (WHUser)
                {
                    // WH users are changed through the web service rather than a local provider;
                    // its reply is an int code like the provider's.
                    Service s = new Service();
                    iUpdate = s.WHUserPasswordUpdate(UserID, strCurrentPasswordHash, strNewPasswordHash, iCheck, CreatedByUserID);
                }
                else
                {
                    iUpdate = Convert.ToInt32(DbProviderFactory.GetDbProvider(SchoolID).UserPasswordUpdate(UserID, strCurrentPasswordHash, strNewPasswordHash, iCheck, CreatedByUserID));
                }
                // The mapped store result replaces the rule result. A store code outside 0 to 2
                // leaves the caller with None, the same value that means "not checked".
                eResult = ConvertDbCodeToPasswordUpdateResultEnum(iUpdate);
            }

          
            return eResult;
        }

        /// <summary>
        /// Maps store codes: 0 to Success, 1 to CurrentDoesNotMatch, 2 to InvalidReuse, and any
        /// other value, negative ones included, to None. For example, a reply of 2 becomes
        /// InvalidReuse, whose own enum value is 4.
        /// </summary>
        private static PasswordUpdateResultEnum ConvertDbCodeToPasswordUpdateResultEnum(int iUpdate)
        {
            PasswordUpdateResultEnum eResult;
            switch (iUpdate)
            {
                case 2 :
                    eResult = PasswordUpdateResultEnum.InvalidReuse;
                    break;
                    case 1 :
                    eResult = PasswordUpdateResultEnum.CurrentDoesNotMatch;
                    break;
                case 0:
                    eResult = PasswordUpdateResultEnum.Success;
                    break;
                default:
                    eResult = PasswordUpdateResultEnum.None;
                    break;
            }
            return eResult;
        }


        /// <summary>
        /// Takes hashes already built by the caller, logs under school id 999 and goes to the
        /// provider named "WHUSERS". It returns the raw store code without mapping it.
        /// </summary>
        public static int WHUserPasswordUpdate(int UserID, string CurrentPasswordHash, string NewPasswordHash, int Check, int CreatedByUserID)
        {
            cLogger.LogBLAction(999, 0, "UserPassword.WHUserPasswordUpdate", clEnum.cEnum.ActionType.BLL);
            return DbProviderFactory.GetDbProvider("WHUSERS").WHUserPasswordUpdate(UserID, CurrentPasswordHash, NewPasswordHash, Check, CreatedByUserID);
        }

        /// <summary>
        /// Sent to the store as its int value; only Normal passwords are checked against rules.
        /// </summary>
        public enum PasswordTypeEnum : int { Normal= 0, Temp=1}

        /// <summary>
        /// Throws cBLException on a null or empty new password. Rules are loaded only for a Normal
        /// password with ValidateRules set, and always as a non-WH user, so Temp passwords and
        /// unchecked sets pass a null rules object on.
        /// </summary>
        public static PasswordUpdateResultEnum UserPasswordSet(int SchoolID, int UserID, PasswordTypeEnum PasswordType, string NewPassword, int CreatedByUserID, bool ValidateRules, int? VendorID, cEnum.HashTypeEnum? HashType = null)
        {
            cLogger.LogBLAction(SchoolID, 0, "UserPassword.UserPasswordSet", clEnum.cEnum.ActionType.BLL);

            PasswordUpdateResultEnum eResult = PasswordUpdateResultEnum.None;
            if (string.IsNullOrEmpty(NewPassword))
            {
                throw new sellaRel.nBlExceptions.cBLException("New password is required.");
            }
            #region Password Rules    
            UserPasswordRules objUserPasswordRules = null;
            if (PasswordType == PasswordTypeEnum.Normal && ValidateRules)
            {
                objUserPasswordRules = UserPasswordRules.UserPasswordRulesGet(SchoolID, UserID, false);
            }
            eResult = CheckPasswordSetRules(SchoolID, UserID, NewPassword, PasswordType, ValidateRules, VendorID, CreatedByUserID, objUserPasswordRules, HashType);
            #endregion
            return eResult;
        }

        public static PasswordUpdateResultEnum CheckPasswordSetRules(int SchoolID, int UserID, string NewPassword, PasswordTypeEnum PasswordType, bool ValidateRules, int? VendorID, int CreatedByUserID, UserPasswordRules objUserPasswordRules, cEnum.HashTypeEnum? HashType = null)
        {
            PasswordUpdateResultEnum eResult = PasswordUpdateResultEnum.None;



            // Stays 0 unless rules were loaded and applied for a Normal password.
            int iCheck = 0;
            
            // Temp passwords and sets with ValidateRules false skip both the strength checks and
            // the reuse count.
            if (PasswordType == PasswordTypeEnum.Normal && ValidateRules)
            {
                if (objUserPasswordRules != null)
                {
                    if (objUserPasswordRules.ValidatePasswordStrength(NewPassword) == UserPasswordRules.PasswordStrengthEnum.InvalidLength)
                    {
                        eResult = PasswordUpdateResultEnum.InvalidLength;
                    }
                    else if (objUserPasswordRules.ValidatePasswordStrength(NewPassword) == UserPasswordRules.PasswordStrengthEnum.NotEnoughNumbers)
                    {
                        eResult = PasswordUpdateResultEnum.NotEnoughNumbers;
                    }
                    else
                    {
                        eResult = PasswordUpdateResultEnum.None;
                    }

                    // Read even when a strength check failed, but then not used, because the store
                    // is not called.
                    iCheck = objUserPasswordRules.reuse;
                    
                }

            }
            if (eResult == PasswordUpdateResultEnum.None)
            {
                Int32 iUpdate;
                // With a hash type, the salted form is stored and the type's int value is sent
                // along with it; without one, the user-id SHA-1 form is stored.
                if (HashType.HasValue)
                {
                    iUpdate = DbProviderFactory.GetDbProvider(SchoolID).UserPasswordSet(UserID, ((int)PasswordType), GeneratePasswordHash(NewPassword, HashType.Value), iCheck, CreatedByUserID, VendorID, (int)HashType.Value);
                }
                else
                {
                    string strNewPasswordHash = GeneratePasswordHash(NewPassword, UserID);
                    iUpdate = Convert.ToInt32(DbProviderFactory.GetDbProvider(SchoolID).UserPasswordSet(UserID, ((int)PasswordType), strNewPasswordHash, iCheck, CreatedByUserID, VendorID));
                }
                eResult = ConvertDbCodeToPasswordUpdateResultEnum(iUpdate);
            }
            
            return eResult;
        }

        /// <summary>
        /// Shorthand that always validates rules, sends no vendor id and stores the user-id SHA-1
        /// form.
        /// </summary>
        public static PasswordUpdateResultEnum UserPasswordSet(int SchoolID, int UserID, PasswordTypeEnum PasswordType, string NewPassword, int CreatedByUserID)
        {
            return UserPasswordSet(SchoolID, UserID, PasswordType, NewPassword, CreatedByUserID, true, null);
        }

        /// <summary>
        /// Same as above, but stores the salted form for HashType.
        /// </summary>
        public static PasswordUpdateResultEnum UserPasswordSet(int SchoolID, int UserID, PasswordTypeEnum PasswordType, string NewPassword, int CreatedByUserID, cEnum.HashTypeEnum HashType)
        {
            return UserPasswordSet(SchoolID, UserID, PasswordType, NewPassword, CreatedByUserID, true, null, HashType);
        }

        /// <summary>
        /// The stored form of a password under a hash type: a new random salt and the key derived
        /// from salt and password, both in base64, joined by '$'.
        /// </summary>
        public static string GeneratePasswordHash(string Password, cEnum.HashTypeEnum HashType)
        {
            // A fresh 16-byte salt on each call, so two calls for the same password give different
            // strings. The 16 bytes encode to 24 base64 characters and the 32-byte key to 44, so
            // the result is 69 characters long.
            byte[] salt = new byte[16];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(salt);
            }
            // Base64 never contains '$', so the separator splits the string back into exactly two
            // parts.
            return Convert.ToBase64String(salt) + "$" + Convert.ToBase64String(DeriveKey(Password, salt, HashType));
        }

        /// <summary>
        /// True when the plain text gives the stored hash (as GeneratePasswordHash wrote it) again.
        /// </summary>
        public static bool CompareHashToPlainText(string Hash, string PlainText, cEnum.HashTypeEnum HashType)
        {
            // A null hash becomes an empty string, which splits into one part and fails the
            // two-part test. A hash with no '$' or with several also fails it.
            string[] parts = (Hash ?? "").Split('$');
            if (PlainText == null || parts.Length != 2)
            {
                return false;
            }
            // Only bad base64 is caught here; an unknown HashType still throws
            // ArgumentOutOfRangeException from DeriveKey.
            try
            {
                byte[] key = Convert.FromBase64String(parts[1]);
                // The salt is read back from the first part, so the key is rebuilt exactly as it
                // was at generation; SequenceEqual also returns false when the lengths differ.
                return key.SequenceEqual(DeriveKey(PlainText, Convert.FromBase64String(parts[0]), HashType));
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// HashedSt2 is a salted SHA-2 (SHA-256) hash; Scrypt is scrypt (N 16384, r 8, p 1).
        /// </summary>
        private static byte[] DeriveKey(string Password, byte[] Salt, cEnum.HashTypeEnum HashType)
        {
            // The password text is taken as UTF-8 for both hash types.
            byte[] password = Encoding.UTF8.GetBytes(Password);
            switch (HashType)
            {
                case cEnum.HashTypeEnum.HashedSt2:
                    using (SHA256 sha = SHA256.Create())
                    {
                        // The salt goes before the password bytes, and the 32-byte digest is the
                        // key.
                        return sha.ComputeHash(Salt.Concat(password).ToArray());
                    }
                case cEnum.HashTypeEnum.Scrypt:
                    // Asks for a 32-byte key, the same length as the SHA-256 branch gives.
                    return Org.BouncyCastle.Crypto.Generators.SCrypt.Generate(password, Salt, 16384, 8, 1, 32);
                default:
                    throw new ArgumentOutOfRangeException("HashType");
            }
        }
      
        /// <summary>
        /// Deterministic: the user id's decimal text is appended to the password before hashing, so
        /// "abc" with user 42 hashes "abc42", written as lowercase hex. The same pair always gives
        /// the same string.
        /// </summary>
        public static string GeneratePasswordHash(string Password, int UserID)
        {
            StringBuilder sb = new StringBuilder();
            System.Security.Cryptography.SHA1 sha1 = System.Security.Cryptography.SHA1.Create();
            byte[] hashBytes = sha1.ComputeHash(Encoding.UTF8.GetBytes(Password + UserID.ToString()));
            // hashBytes is 20 (SHA1_HASHSIZE) bytes
            for (int i = 0; i <= hashBytes.Length - 1; i++)
            {
                sb.Append(hashBytes[i].ToString("x2"));
            }
            // new string is 40 characters
            return sb.ToString();
        }

        #region Random Generator

        /// <summary>
        /// Builds a random password of MinLength to MaxLength characters, inclusive. Characters
        /// come from four pools: lowercase, uppercase, digits 2 to 9, and either the special
        /// characters or the lowercase letters again. Each run of four characters takes one from
        /// each pool in random order. Within a pool, no character repeats until the whole pool has
        /// been used.
        /// </summary>
        public static string GenerateRandom(int MinLength, int MaxLength, bool IncludeSpecialChars = false)
        {
            var mix = string.Empty;
          
            // Without special characters the fourth pool repeats the lowercase set, so lowercase
            // letters are drawn twice in each round of four.
            if (IncludeSpecialChars)
            {
                mix = "*$-+?_&=!%{}/"; 
            }
            else
            { 
                mix = "abcdefgijkmnopqrstwxyz".ToString();
            }
            // source material to be randomly assembled into new string
            char[][] arrPwdSrc ={
                "abcdefgijkmnopqrstwxyz".ToCharArray(), 
                "ABCDEFGHJKLMNPQRSTWXYZ".ToCharArray(),
                "23456789".ToCharArray(), 
                mix.ToCharArray()
            };
            

            // how many characters in each source array; we'll progressively remove chars from this array
            int[] arrSourceLengths = new int[arrPwdSrc.Length];
            for (int i = 0; i <= arrSourceLengths.Length - 1; i++)
            {
                arrSourceLengths[i] = arrPwdSrc[i].Length;
            }

            // source array no. to try next
            int[] arrIndex = new int[arrPwdSrc.Length];
            // arrIndex is kept as a permutation of pool numbers, and positions 0 to i2 hold the
            // pools not yet used in the current round.
            for (int i = 0; i <= arrIndex.Length - 1; i++)
            {
                arrIndex[i] = i;
            }

            // every random pick comes from the cryptographic generator
            var rng = new RNGCryptoServiceProvider();
            // empty new password
            char[] arrNewPwd = null;
            // NextRandom's upper bound is exclusive, so the draw is MinLength-1 to MaxLength-1 and
            // the +1 gives MinLength to MaxLength; for example, 8 and 12 give lengths 8 through
            // 12. If MinLength is not below MaxLength, the length is exactly MinLength.
            if (MinLength < MaxLength)
            {
                arrNewPwd = new char[NextRandom(rng, MinLength - 1, MaxLength) + 1];
            }
            else
            {
                arrNewPwd = new char[MinLength - 1 + 1];
            }

            // index of the last source array still available in this round
            int i2 = arrIndex.Length - 1;

            for (int i = 0; i <= arrNewPwd.Length - 1; i++)
            {
                // next char (randomly pick source array to try)
                int pwdRandSource = 0;
                if (i2 == 0)
                { 
                    pwdRandSource = 0;
                }
                else 
                {
                    // Draws a position from 0 to i2-1; the pool at position i2 is reached only
                    // after the swap below moves it into a lower slot.
                    pwdRandSource = NextRandom(rng, 0, i2);
                }
                int iVal = arrIndex[pwdRandSource];

                // next char (pick character randomly from whatever remains of the source array, 
                //            removing this character so it's not chosen twice - rearrange others as necessary)
                int CharRand;
                // Index of the last unused character in this pool; the unused characters sit at
                // the front of the pool's array.
                int arrRemainingPass = Convert.ToInt32(arrSourceLengths[iVal] - 1);
                if (arrRemainingPass == 0)
                {
                    CharRand = 0;
                }
                else
                { 
                    // Picks any unused character, 0 to arrRemainingPass inclusive; for example, a
                    // fresh digit pool of 8 gives 0 to 7.
                    CharRand = NextRandom(rng, 0, arrRemainingPass + 1);
                }
                arrNewPwd[i] = arrPwdSrc[iVal][CharRand];
               
                if (arrRemainingPass == 0)
                {
                    arrSourceLengths[iVal] = arrPwdSrc[iVal].Length;    // replenish this source array because it has been exhausted
                }
                else
                {
                    if (arrRemainingPass != CharRand)
                    {
                        // the source array isn't exhausted yet, but there's another character out there we haven't used yet
                        char tmpgrabchar = arrPwdSrc[iVal][arrRemainingPass];
                        // Moving the picked character to the end of the unused part and then
                        // shrinking the count keeps it out of later picks until the pool is
                        // refilled. The pool arrays are local, so the shuffled order lasts only
                        // for this call.
                        arrPwdSrc[iVal][arrRemainingPass] = arrPwdSrc[iVal][CharRand];
                        arrPwdSrc[iVal][CharRand] = tmpgrabchar;
                    }
                    // remove the character we pulled out so it isn't chosen twice - 
                    arrSourceLengths[iVal] = Convert.ToInt32(arrSourceLengths[iVal] - 1);
                }
                // if there is no more source in this source array, shorten the index of arrays to randomly try)
                if (i2 == 0)
                {
                    // restart the array of source arrays 
                    i2 = arrIndex.Length - 1;  
                }
                else
                {
                    // The pick was below i2, so while i2 > 0 this swap always happens. The used
                    // pool moves to position i2 and i2 shrinks, so each round of four uses each
                    // pool once.
                    if (i2 != pwdRandSource)
                    {
                        // this is not the last remaining source array, but there is another fresh array left 
                        int iSwapTmp = arrIndex[i2];
                        arrIndex[i2] = arrIndex[pwdRandSource];
                        arrIndex[pwdRandSource] = iSwapTmp;
                    }
                    i2 = i2 - 1;
                }
            }

            rng.Dispose();
            return new string(arrNewPwd);
        }

        /// <summary>
        /// Returns a uniform integer in [minValue, maxValue), or minValue when the range is empty
        /// or negative. Four random bytes give a value below 2^32. Values at or above limit, the
        /// largest multiple of range not above 2^32, are drawn again so that value % range favours
        /// no result. For example, with range 3, 2^32 % 3 is 1, so limit is 4294967295 and only
        /// that one value is redrawn.
        /// </summary>
        private static int NextRandom(RandomNumberGenerator rng, int minValue, int maxValue)
        {
            if (maxValue <= minValue)
            {
                return minValue;
            }
            // Computed in long so that maxValue - minValue cannot overflow an int.
            ulong range = (ulong)((long)maxValue - minValue);
            ulong limit = 0x100000000UL - (0x100000000UL % range);
            byte[] buffer = new byte[4];
            ulong value;
            do
            {
                rng.GetBytes(buffer);
                value = BitConverter.ToUInt32(buffer, 0);
            } while (value >= limit);
            return (int)(minValue + (long)(value % range));
        }

        #endregion
    }
}
