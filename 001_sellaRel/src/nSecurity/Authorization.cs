/*
 * Loads a user's authorization record and roles for a school from the database provider and, when
 * the record enables encrypted cookies, builds a keyed set of user fields encoded with a
 * repeating-key XOR. AuthorizeUser fills an Authorization from AuthorizeUserGet, then hands the
 * cookie key and field list to EncryptData and sets username, first name, last name and host id
 * through SetUsingPlainTextValue. Roles are fetched lazily through UserRole.UserRolesGet the first
 * time the Roles property is read, using school_id and user_id. AuthorizeRoleGet runs the same
 * role query as UserRolesGet but fills Authorization objects instead.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nSecurity
{
	[DataContract()]
	public class Authorization : BaseObj
	{
		/// <summary>
		/// Filled by UserRolesGet; _RolesLoaded records that the query has run, so a null or empty
		/// result is not fetched again on the next read.
		/// </summary>
		private List<UserRole> _Roles;
		private bool _RolesLoaded;

		#region Properties
		[DataMember()]
		public int user_id { get; set; }
		
		[DataMember()]
		 public string user_name { get; set; }
		
		[DataMember()]
		 public string firstname { get; set; }
		
		[DataMember()]
			public string lastname {get; set; }
		
		[DataMember()]
		 public string nickname { get; set; }
		
		[DataMember()]
		 public string hostid { get; set; }
	
		[DataMember()]
		public bool enc_cookie_ind { get; set; }
		[DataMember()]
		public string enc_cookie_name { get; set; }
		[DataMember()]
		public string enc_cookie_domain { get; set; }
		[DataMember()]
		public string enc_cookie_key { get; set; }
		[DataMember()]
		public string enc_cookie_fields { get; set; }
		[DataMember()]
		public bool enc_cookie_remember { get; set; }
		
		/// <summary>
		/// The first read runs UserRolesGet; later reads return the cached list until UserRolesGet
		/// is called again.
		/// </summary>
		[DataMember()]
		public List<UserRole> Roles
		{
			get
			{
				if(!_RolesLoaded)
				{
					UserRolesGet();
				}
				return _Roles;
			}
		}

		[DALColumn("role_id"), DataMember(), WebApiNotExposed()]
		public int RoleId { get; set; }

		[DataMember(), WebApiNotExposed()]
		[DALColumn("short_description")]
		public string ShortDescription { get; set; }

		[DataMember(), WebApiNotExposed()]
		[DALColumn("parent_role_id")]
		public int ParentRoleId { get; set; }

		[DataMember(), WebApiNotExposed()]
		[DALColumn("base_role_ind")]
		public int BaseRoleInd { get; set; }
        
		[DataMember()]
		[DALColumn("email")]
		public string Email { get; set; }

		[DataMember(), WebApiNotExposed()]
		public EncryptData EncryptedData { get; set; }


		#endregion
		/// <summary>
		/// Blank Constructor
		/// </summary>
		public Authorization()
		{

		}
		/// <summary>
		/// Constructor to get Roles Based on School Id and User Id
		/// </summary>
		public Authorization(int SchoolID, int UserID)
		{
			// Only stores the ids; no database call happens until Roles is read or UserRolesGet is
			// called.
			school_id = SchoolID;
			user_id = UserID;
		}

		public static Authorization AuthorizeUser(int SchoolID, int UserID) {
			Authorization auth = cCBO.FillType<Authorization>(DbProviderFactory.GetDbProvider(SchoolID).AuthorizeUserGet(UserID));
			// EncryptedData is built only when the indicator is set and name, domain, key and
			// field list are all non-empty; otherwise it stays null. The key must be non-empty
			// because the cipher takes each position modulo the key length.
			if (auth != null && auth.enc_cookie_ind && !string.IsNullOrEmpty(auth.enc_cookie_name) && !string.IsNullOrEmpty(auth.enc_cookie_domain) && !string.IsNullOrEmpty(auth.enc_cookie_key) && !string.IsNullOrEmpty(auth.enc_cookie_fields))
			{
				auth.EncryptedData = new EncryptData(auth.enc_cookie_key, auth.enc_cookie_fields);
				// Each call fills a field only if its key appears between pipes in
				// enc_cookie_fields; for example "|u|h|" encodes username and host id and leaves
				// first and last name without a value.
				auth.EncryptedData.SetUsingPlainTextValue("u", auth.user_name);
				auth.EncryptedData.SetUsingPlainTextValue("f", auth.firstname);
				auth.EncryptedData.SetUsingPlainTextValue("l", auth.lastname);
				auth.EncryptedData.SetUsingPlainTextValue("h", auth.hostid);
			}
			return auth;
		}

		public void UserRolesGet()
		{
			// school_id must have a value here; the new list replaces any earlier one.
			_Roles = UserRole.UserRolesGet(school_id.Value, user_id);
			_RolesLoaded = true;
		}
        
		public string GetFullName()
		{
			// Nickname takes precedence over first name: nickname "Sam" and lastname "Lee" give
			// "Sam Lee". When both nickname and firstname are empty, the result begins with the
			// space.
			StringBuilder fullname = new StringBuilder(String.Empty);
			if(!string.IsNullOrEmpty(nickname))
			{
				fullname.Append(nickname);
			}
			else
			{
				fullname.Append(firstname);
			}
			fullname.Append(" ");
			fullname.Append(lastname);
			return fullname.ToString();
		}		

		public string GetWelcomeName()
		{
			// Same preference as GetFullName, without the last name.
			if(!string.IsNullOrEmpty(nickname))
			{
				return nickname;
			}
			else
			{
				return firstname;
			}
		}

		/// <summary>
		/// Get role information for the given schoolId and loggedInUserId
		/// </summary>
		/// <param name="schoolId">Id of the school</param>
		/// <param name="loggedInUserId">Id of the user that is logged in and requesting permission information</param>
		/// <returns>List of authorizations based off of user permission level</returns>
		public static List<Authorization> AuthorizeRoleGet(int schoolId, int loggedInUserId)
		{
            // Same provider call as UserRole.UserRolesGet, but the rows become Authorization
            // objects, whose DALColumn attributes name columns such as role_id, short_description
            // and parent_role_id.
            var returnData = DbProviderFactory.GetDbProvider(schoolId).AuthorizeUserRoleGet(loggedInUserId);
            quateBex.cList<Authorization> authorizations = cCBO.FillList<Authorization>(returnData);

			return authorizations;
		}

		[DataContract()]
		[DebuggerDisplay("'{_short_description}' (ID: {_role_id} Parent: {_parent_role_id})")]
		public class UserRole
		{
			#region Properties

			[DataMember()]
			public int role_id { get; set; }

			[DataMember()]
			public string short_description { get; set; }

			[DataMember()]
			public int parent_role_id { get; set; }
			#endregion

			public static List<UserRole> UserRolesGet(int SchoolID, int UserID)
			{
				return cCBO.FillList<UserRole>(DbProviderFactory.GetDbProvider(SchoolID).AuthorizeUserRoleGet(UserID));
			}
		}

		[DataContract()]
		public class EncryptData {
			private string EncryptKey;
			private string EncryptFields;

			[DataMember()]
			public List<EncrytedValue> EncryptedValues { get; set; }

			public EncryptData(string encryptKey, string encryptFields) {
				EncryptKey = encryptKey;
				EncryptFields = encryptFields;

				// These four entries are the only ones the Set methods can change; their keys
				// match the calls in AuthorizeUser.
				EncryptedValues = new List<EncrytedValue>();
				EncryptedValues.Add(new EncrytedValue() { Key = "u", Label = "Username" });
				EncryptedValues.Add(new EncrytedValue() { Key = "f", Label = "First Name" });
				EncryptedValues.Add(new EncrytedValue() { Key = "l", Label = "Last Name" });
				EncryptedValues.Add(new EncrytedValue() { Key = "h", Label = "HostId" });
			}

			public void SetUsingPlainTextValue(string key, string plainTextValue) {
				// A key that is not listed between pipes, or that matches none of the four
				// entries, leaves every entry unchanged.
				if (EncryptFields.Contains("|" + key + "|")) {
					foreach (EncrytedValue item in EncryptedValues) {
						if (item.Key == key) {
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
					foreach (EncrytedValue item in EncryptedValues)
					{
						if (item.Key == key) {
							// Decoding is the same XOR as encoding, so with the key that produced
							// encryptedValue, Value ends up as the original plain text.
							item.Value = DeCryptValue(encryptedValue);
							item.EncryptedValue = encryptedValue;
							break;
						}
					}
				}
			}

			public static string GenerateEncryptKey() {
				// Produces a 50-character key, each character drawn independently from a
				// cryptographic random source.
				int KeyLen = 50;
				int iChar = 0;
				StringBuilder EncryptKey = new StringBuilder("");
				int LoChr = 35;
				int HiChr = 96;

				using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create()) {
					byte[] buffer = new byte[4];

					for (int i = 1; i <= KeyLen; i++) {
						rng.GetBytes(buffer);
						// Dividing the 32-bit value by 2^32 gives rnd in [0, 1), so floor(62 * rnd
						// + 35) lies in 35..96; for example rnd = 0.5 gives 66, the character 'B'.
						double rnd = BitConverter.ToUInt32(buffer, 0) / ((double)uint.MaxValue + 1.0);
						iChar = (int)Math.Floor((HiChr - LoChr + 1) * rnd + LoChr);
						EncryptKey.Append(Microsoft.VisualBasic.Strings.Chr(iChar));
						EncryptKey.Append("");
					}
				}

				return EncryptKey.ToString();
			}

			public string EnCryptValue(string input) {
				int i, iOutput, iInput;
				StringBuilder szOutput = new StringBuilder("");

				for (i = 1; i <= Microsoft.VisualBasic.Strings.Len(input); i++) {

					// The key repeats: with a 50-character key, input position 51 uses key
					// position 1. An empty key has length zero, so the modulo would throw.
					iOutput = Microsoft.VisualBasic.Strings.Asc(Microsoft.VisualBasic.Strings.Mid(this.EncryptKey, ((i - 1) % Microsoft.VisualBasic.Strings.Len(this.EncryptKey)) + 1, 1));

					iInput = Microsoft.VisualBasic.Strings.Asc(Microsoft.VisualBasic.Strings.Mid(input, i, 1));

					// For example, key 'B' (66) XOR input 'A' (65) gives 3; XOR of 3 with 66
					// returns 65, which is why DeCryptValue repeats this loop exactly.
					iOutput = iOutput ^ iInput;

					szOutput.Append(Microsoft.VisualBasic.Strings.Chr(iOutput));
				}

				return szOutput.ToString();
			}

			public string DeCryptValue(string input)
			{
				int i, iOutput, iInput;
				StringBuilder szOutput = new StringBuilder("");

				for (i = 1; i <= Microsoft.VisualBasic.Strings.Len(input); i++)
				{
					iOutput = Microsoft.VisualBasic.Strings.Asc(Microsoft.VisualBasic.Strings.Mid(this.EncryptKey, ((i - 1) % Microsoft.VisualBasic.Strings.Len(this.EncryptKey)) + 1, 1));

					iInput = Microsoft.VisualBasic.Strings.Asc(Microsoft.VisualBasic.Strings.Mid(input, i, 1));

					iOutput = iOutput ^ iInput;

					szOutput.Append(Microsoft.VisualBasic.Strings.Chr(iOutput));
				}

				return szOutput.ToString();
			}
		}

		[DataContract()]
		public class EncrytedValue {
			[DataMember()]
			public string Label { get; set; }

			[DataMember()]
			public string Key { get; set; }

			[DataMember()]
			public string Value { get; set; }

			[DataMember()]
			public string EncryptedValue { get; set; }
		}
	}
}
