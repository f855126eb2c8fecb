/*
 * Represents one entry in a school's list of allowed addresses and numbers, and provides the
 * lookup that decides whether a target is on it. Entries are read with BroadcastWhitelistGet and
 * written with the instance method BroadcastWhitelistSave; the BaseObj overrides do not touch the
 * database. ToAddressNumberInWhiteList checks a target against a list that is already loaded,
 * comparing digits only.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using quateBex;
using quateBex.nBusObjInterfaces.nBroadcast;
using quateBex.nDalInterfaces;
using sellaRel;
using sellaRel.nBlExceptions;


namespace sellaRel.nBroadcast
{
    [DataContract]
    public class BroadcastWhitelist : BaseObj, IBroadcastWhitelist
    {

        #region Local Variables
        private int _userId;
        private string _userName;
        private int? _ecUserId;
        private string _ecName;
        private string _ecRelationship;
        private string _toAddressOrNumber;
        private string _toName;
        protected string _body;
        #endregion
        // the schoolID is in the base obj
        #region Public Members

        [DataMember()]
        [DALColumn("whitelist_id")]
        public Nullable<int> WhitelistId
        {
            // Stored in the base class's _internal_id, which the overrides below return.
            get { return this._internal_id; }
            set
            {
                MakeDirty();
                this._internal_id = value;
            }
        }

        /// <summary>
        /// Every setter in this region calls MakeDirty before storing the new value.
        /// </summary>
        [DataMember()]
        [DALColumn("user_id")]
        public int UserId
        {
            get { return this._userId; }
            set
            {
                MakeDirty();
                this._userId = value;
            }
        }

        [DataMember()]
        [DALColumn("user_name")]
        public string UserName
        {
            get { return this._userName; }
            set
            {
                MakeDirty();
                this._userName = value;
            }
        }
        [DataMember()]
        [DALColumn("ec_user_id")]
        public int? EcUserId
        {
            get { return this._ecUserId; }
            set
            {
                MakeDirty();
                this._ecUserId = value;
            }
        }

        [DataMember()]
        [DALColumn("ec_name")]
        public string EcName
        {
            get { return this._ecName; }
            set
            {
                MakeDirty();
                this._ecName = value;
            }
        }

        [DataMember()]
        [DALColumn("ec_relationship")]
        public string EcRelationship
        {
            get { return this._ecRelationship; }
            set
            {
                MakeDirty();
                this._ecRelationship = value;
            }
        }

        [DataMember()]
        [DALColumn("to_name")]
        public string ToName
        {
            get { return this._toName; }
            set
            {
                MakeDirty();
                this._toName = value;
            }
        }

        [DataMember()]
        [DALColumn("to_address")]
        public string ToAddressOrNumber
        {
            get { return this._toAddressOrNumber; }
            set
            {
                MakeDirty();
                this._toAddressOrNumber = value;
            }
        }
        #endregion

        #region BaseObj Members
        /// <summary>
        /// Each override returns WhitelistId.Value, which throws InvalidOperationException when the
        /// id is null.
        /// </summary>
        protected override Int32 CreateObject(Int32 loggedInUserId)
        {
            // saving is handled by BroadcastWhitelistSave
            return this.WhitelistId.Value;
        }
        protected override Int32 UpdateObject(Int32 loggedInUserId)
        {
            // does nothing - not in this procedure
            return (this.WhitelistId.Value);
        }
        protected override Int32 DeleteObject(Int32 loggedInUserId)
        {
            // does nothing - not in this procedure
            return (this.WhitelistId.Value);
        }

        #endregion

        #region Static Methods
        public static List<BroadcastWhitelist> BroadcastWhitelistGet(int school_id, int? WhitelistId)
        {
            // A null WhitelistId is passed through to the provider unchanged.
            return cCBO.FillList<BroadcastWhitelist>(
                 ((IDbDataProviderForBroadcast)DbProviderFactory
                .GetDbProvider(school_id)).BroadcastWhitelistGet(WhitelistId));
        }

        /// <summary>
        /// Sends the whole entry to the provider for its own school; school_id must have a value,
        /// or Value throws.
        /// </summary>
        public void BroadcastWhitelistSave()
        {
            ((IDbDataProviderForBroadcast)DbProviderFactory
               .GetDbProvider(this.school_id.Value)).BroadcastWhitelistSave(this);
        }

        public static bool ToAddressNumberInWhiteList(List<BroadcastWhitelist> whitelist, string toAddNum, int userId)
        {
            bool returnVal = false;

            // Finds the first entry whose digits equal the target's digits, so formatting is
            // ignored: (555) 123-4567 and 555.123.4567 both reduce to 5551234567 and match.
            // Letters and punctuation play no part in the comparison, except that an entry with no
            // digits is compared whole against the target, ignoring case.
            BroadcastWhitelist entry = whitelist.Find(l =>
            {
                const string strRegexExcludeNonDigits = @"\D";
                // The pattern \D matches every non-digit and Replace removes them; Singleline and
                // IgnoreCase do not change what \D matches. A null ToAddressOrNumber or toAddNum
                // makes Replace throw ArgumentNullException, and a null whitelist throws
                // NullReferenceException before Find runs.
                Regex re = new Regex(strRegexExcludeNonDigits, RegexOptions.Singleline | RegexOptions.IgnoreCase);

                string entryDigits = re.Replace(l.ToAddressOrNumber, "");
                string targetDigits = re.Replace(toAddNum, "");
                if (entryDigits.Length == 0)
                    return string.Equals(l.ToAddressOrNumber, toAddNum, StringComparison.OrdinalIgnoreCase);
                return (entryDigits == targetDigits);
            });

            // An empty list always yields false.
            returnVal = (entry != null);

            return returnVal;
        }

        #endregion

    }
}
