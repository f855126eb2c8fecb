/*
 * Models a signed-in user's authorization record for a school. AuthorizeUser loads the user row
 * through the security data provider. When that row turns the encrypted cookie on, it also builds
 * an EncryptData holder with the user name, first name, last name and host id XOR-encoded under
 * the row's key. Roles arrive lazily through the Roles property, which caches UserRole objects
 * after one load, or as Authorization objects from AuthorizeRoleGet. EncryptData keeps four preset
 * entries keyed u, f, l and h, and fills only those named in the pipe-delimited field setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using Microsoft.VisualBasic;
using System.Diagnostics;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using sellaRel;
namespace sellaRel.nSecurity {   
	public class Authorization	:	BaseObj {

        #region "Security"

        #region "Properties"

		private string _user_name			;
		private int _user_id				;
		private string _firstname			;
		private string _lastname			;
		private string _nickname			;
		private string _hostid				;
		/// <summary>
		/// The enc_cookie values come from the user row; enc_cookie_fields is matched as a
		/// pipe-delimited key list such as |u|l|, and all four strings must be non-empty along with
		/// the flag for EncryptedData to be built.
		/// </summary>
		private bool   _enc_cookie_ind		;
		private string _enc_cookie_name		;
		private string _enc_cookie_domain	;
		private string _enc_cookie_key		;
		private string _enc_cookie_fields	;
        private bool _enc_cookie_remember;

        public int user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }

        public string user_name
        {
            get { return _user_name; }
            set { _user_name = value; }
        }

        public string firstname
        {
            get { return _firstname; }
            set { _firstname = value; }
        }

        public string lastname
        {
            get { return _lastname; }
            set { _lastname = value; }
        }

        public string nickname
        {
            get { return _nickname; }
            set { _nickname = value; }
        }

        public string hostid
        {
            get { return _hostid; }
            set { _hostid = value; }
        }

        public bool enc_cookie_ind
        {
            get { return _enc_cookie_ind; }
            set { _enc_cookie_ind = value; }
        }

        public string enc_cookie_name
        {
            get { return _enc_cookie_name; }
            set { _enc_cookie_name = value; }
        }

        public string enc_cookie_domain
        {
            get { return _enc_cookie_domain; }
            set { _enc_cookie_domain = value; }
        }

        public string enc_cookie_key
        {
            get { return _enc_cookie_key; }
            set { _enc_cookie_key = value; }
        }

        public string enc_cookie_fields
        {
            get { return _enc_cookie_fields; }
            set { _enc_cookie_fields = value; }
        }

        public bool enc_cookie_remember
        {
            get { return _enc_cookie_remember; }
            set { _enc_cookie_remember = value; }
        }
        
        #endregion

        #region Constructors
       
        public Authorization() {}

        public Authorization(int SchoolID, int UserID)
        {
            this.school_id = SchoolID;
            this.user_id = UserID;
        }

        //Load object from Authorization details returned from database call
        public static Authorization AuthorizeUser(int SchoolID, int UserID)
        {
            cLogger.LogBLAction(SchoolID, 0, "Authorization.AuthorizeUser", cEnum.ActionType.objInstantiate);
            IDataReader dr = ((IDbDataProviderForSecurity)DbProviderFactory.GetDbProvider(SchoolID)).AuthorizeUserGet(UserID);
            // cCBO.FillType maps the reader onto a new Authorization; if it yields null, null is
            // returned and no encryption state is built.
            Authorization objAuthorization = cCBO.FillType<Authorization>(dr);
            if (objAuthorization != null)
            {
                if (objAuthorization.enc_cookie_ind == true)
                {

                    if (!string.IsNullOrEmpty(objAuthorization.enc_cookie_name) && !string.IsNullOrEmpty(objAuthorization.enc_cookie_domain) && !string.IsNullOrEmpty(objAuthorization.enc_cookie_key) && !string.IsNullOrEmpty(objAuthorization.enc_cookie_fields))
                    {
						// The holder must exist before the four Set calls; each call stores a
						// value only when its key sits between pipes in enc_cookie_fields, so with
						// |u|h| the first and last names stay unset.
						objAuthorization.EncryptedData = new EncryptData(objAuthorization.enc_cookie_key, objAuthorization.enc_cookie_fields);
                        objAuthorization.EncryptedData.SetUsingPlainTextValue("u", objAuthorization.user_name);
                        objAuthorization.EncryptedData.SetUsingPlainTextValue("f", objAuthorization.firstname);
                        objAuthorization.EncryptedData.SetUsingPlainTextValue("l", objAuthorization.lastname);
						objAuthorization.EncryptedData.SetUsingPlainTextValue("h", objAuthorization.hostid);
                        
                    }
                }
			}
			return objAuthorization;
        }

        #endregion
        
        #region "Roles"
        
        [DALColumn("role_id")]
        [DataMember]
        [WebApiNotExposed]
        public int RoleId { get; set; }

        [DALColumn("short_description")]
        [WebApiNotExposed]
        [DataMember]
        public string ShortDescription { get; set; }

        [DataMember]
        [WebApiNotExposed]
        [DALColumn("parent_role_id")]
        public int ParentRoleId { get; set; }

        [WebApiNotExposed]
        [DALColumn("base_role_ind")]
        [DataMember]
        public int BaseRoleInd { get; set; }

        [DALColumn("email")]
        public string Email { get; set; }

        /// <summary>
        /// Stays null unless AuthorizeUser found the cookie flag on and all four cookie settings
        /// filled.
        /// </summary>
        [WebApiNotExposed]
        public EncryptData EncryptedData { get; set; }

		/// <summary>
		/// Makes Roles query the provider once; after that the cached list is returned as is, even
		/// if the load gave null or an empty list.
		/// </summary>
		private bool _RolesLoaded = false;
		
		private List<UserRole> _Roles;

		public List<UserRole> Roles
        {
			get 
			{ 
				if (this._RolesLoaded == false)
				{
					UserRolesGet();
				}
				return _Roles; 
			}
        }

        /// <summary>
        /// Reloads unconditionally and marks the list loaded; school_id must hold a value because
        /// .Value is read, and user_id should already be set.
        /// </summary>
        public void UserRolesGet()
        {
			 _Roles = UserRole.UserRolesGet(this.school_id.Value, this.user_id);
			 _RolesLoaded = true;
		}

		/// <summary>
		/// Prefers nickname over firstname, then adds a space and lastname, so nickname N with
		/// lastname L gives "N L"; a null lastname appends nothing and leaves a trailing space.
		/// </summary>
		public string GetFullName()
        {
            StringBuilder sb = new StringBuilder(string.Empty);
            if (!string.IsNullOrEmpty(this.nickname))
            {
                sb.Append(this.nickname);
            }
            else
            {
                sb.Append(this.firstname);
            }
            sb.Append(" ");
            sb.Append(this.lastname);
            return sb.ToString();
        }

        /// <summary>
        /// Same nickname-over-firstname choice as GetFullName without the last name; returns null
        /// when nickname is empty and firstname is null.
        /// </summary>
        public string GetWelcomeName()
        {
            if (!string.IsNullOrEmpty(this.nickname))
            {
                return this.nickname;
            }
            else {return this.firstname;}
		}


        /// <summary>
        /// Reads the same AuthorizeUserRoleGet result as UserRole.UserRolesGet, but maps each row
        /// onto an Authorization through the DALColumn attributes such as role_id and
        /// parent_role_id.
        /// </summary>
        public static List<Authorization> AuthorizeRoleGet(int schoolId, int loggedInUserId)
        {
                IDataReader dr = ((IDbDataProviderForSecurity)DbProviderFactory.GetDbProvider(schoolId)).AuthorizeUserRoleGet(loggedInUserId);                
                cList<Authorization> objRoleData = cCBO.FillList<Authorization>(dr);
                return objRoleData;
        }
        [DebuggerDisplay("'{_short_description}' (ID: {_role_id} Parent: {_parent_role_id})")]
        public class UserRole
        {
            #region "Properties"

            private int _role_id;
            private string _short_description;
            private int _parent_role_id;

            public int role_id
            {
                get { return _role_id; }
                set { _role_id = value; }
            }

            public string short_description
            {
                get { return _short_description; }
                set { _short_description = value; }
            }

            public int parent_role_id
            {
                get { return _parent_role_id; }
                set { _parent_role_id = value; }
            }

            #endregion

            public static List<UserRole> UserRolesGet(int SchoolID, int UserID)
            {
                return cCBO.FillList<UserRole>(((IDbDataProviderForSecurity)DbProviderFactory.GetDbProvider(SchoolID)).AuthorizeUserRoleGet(UserID));
            }
        }
        #endregion

        #endregion
		/// <summary>
		/// Holds the per-user key and enabled-field list; the Set methods write an entry's plain
		/// and encoded value together so the two stay paired.
		/// </summary>
		public class EncryptData
		{
			private string EncryptKey;
			private string EncryptFields;
            public List<EncrytedValue> EncryptedValues { get; set; }

			public EncryptData(string encryptKey, string encryptFields)
			{
				EncryptKey = encryptKey;
				EncryptFields = encryptFields;
                this.EncryptedValues = new List<EncrytedValue>();
                this.EncryptedValues.Add(new EncrytedValue { Key = "u", Label = "Username" });
                this.EncryptedValues.Add(new EncrytedValue { Key = "f", Label = "First Name" });
                this.EncryptedValues.Add(new EncrytedValue { Key = "l", Label = "Last Name" });
                this.EncryptedValues.Add(new EncrytedValue { Key = "h", Label = "HostId" });
			}
			public void SetUsingPlainTextValue(string key, string plainTextValue)
			{
				// Matching on "|key|" means every key in the list needs a pipe on both sides, as
				// in |u|f|; a key missing from the list, or not one of the four presets, changes
				// nothing.
				if (EncryptFields.Contains("|" + key + "|"))
				{
					foreach (EncrytedValue item in this.EncryptedValues)
					{
						if (item.Key == key)
						{
							item.Value = plainTextValue;
							item.EncryptedValue = EnCryptValue(plainTextValue);
							break;
						}
					}
				}
			}
			public void SetUsingEncryptedValue(string key, string encryptedValue)
			{
				if (EncryptFields.Contains("|" + key + "|"))
				{
					foreach (EncrytedValue item in this.EncryptedValues)
					{
						if (item.Key == key)
						{
							// DeCryptValue is the same XOR pass, so this mirrors
							// SetUsingPlainTextValue from the encoded side.
							item.Value = DeCryptValue(encryptedValue);
							item.EncryptedValue = encryptedValue;
							break;
						}
					}
				}
			}
			
			/// <summary>
			/// Builds a 50-character key from a cryptographic random source; each code is 35 plus a
			/// random 32-bit value modulo 62, so it lies in 35 to 96. A draw of 1000 gives 1000 %
			/// 62 = 8, code 43, the character '+'.
			/// </summary>
			public static string GenerateEncryptKey()
			{
				int length = 50;
				int bit = 0;
				StringBuilder strNewKey = new StringBuilder("");
				int minValue = 35;
				int maxValue = 96;
				using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
				{
					byte[] buffer = new byte[4];
					for (int i = 1; i <= length; i++)
					{
						rng.GetBytes(buffer);
						bit = minValue + (int)(BitConverter.ToUInt32(buffer, 0) % (uint)(maxValue - minValue + 1));
						strNewKey.Append(Strings.Chr(bit));
						strNewKey.Append("");
					}
				}
				return strNewKey.ToString();
			}
			/// <summary>
			/// XORs each input character's code with the key character at the same position,
			/// cycling the key with 1-based Mid, so with a 50-character key input character 51
			/// reuses key character 1; output length equals input length and empty input gives an
			/// empty string.
			/// </summary>
			public string EnCryptValue(string input)
			{
				int key;
				int bit;
				int result;
				StringBuilder strEncrypt = new StringBuilder("");
				for (int i = 1; i <= Strings.Len(input); i++)
				{
					key = Strings.Asc(Strings.Mid(this.EncryptKey, ((i - 1) % Strings.Len(this.EncryptKey)) + 1, 1));
					result = Strings.Asc(Strings.Mid(input, i, 1));
					bit = key ^ result;
					strEncrypt.Append(Strings.Chr(bit));
				}
				return strEncrypt.ToString();
			}
			/// <summary>
			/// XOR undoes itself: key code 35 XOR 'A' (65) gives 98 ('b'), and 35 XOR 98 gives 65
			/// again.
			/// </summary>
			public string DeCryptValue(string input)
			{
				return EnCryptValue(input);
			}
		}
		
		
        /// <summary>
        /// One encodable field: Key is the letter checked against the field list, Label a display
        /// name, Value the plain text and EncryptedValue its XOR form.
        /// </summary>
        public class EncrytedValue
        {
            public string Label { get; set; }
            public string Key { get; set; }
            public string Value { get; set; }
			public string EncryptedValue { get; set; }
         
        }
    }
}
