/*
 * Supports signing in as another user: it searches candidate accounts, orders them by name and
 * records each impersonation. ImpersonateUserView chooses between an all-roles query and a
 * role-filtered one, then maps the rows by their spaced column names into objects.
 * SortImpersonateUser orders such a list, and LogImpersonate writes the log entry. Equality and
 * hashing use UserId alone.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;
using sellaRel.nTools;

namespace sellaRel.nUserManagement
{
	[DataContract(Namespace = "")]
	public class ImpersonateUser : BaseObj, IEquatable<ImpersonateUser>
	{
		#region Properties

		/// <summary>
		/// These column names contain spaces, so they must match the result set's aliases exactly,
		/// for example "Full Name".
		/// </summary>
		[DataMember]
		[DALColumn("Full Name")]
		public string FullName { get; set; }

		[DataMember]
		[DALColumn("First Name")]
		public string FirstName { get; set; }

		[DataMember]
		[DALColumn("Last Name")]
		public string LastName { get; set; }

		[DataMember]
		[DALColumn("Role")]
		public string Role { get; set; }

		[DataMember]
		[DALColumn("Email")]
		public string Email { get; set; }

		[DataMember]
		[DALColumn("Business Name")]
		public string BusinessName { get; set; }

		[DataMember]
		[DALColumn("Host ID")]
		public string HostId { get; set; }

		[DataMember]
		[DALColumn("User ID")]
		public int UserId { get; set; }

		[DataMember]
		[DALColumn("platform_manager")]
		public bool PlatformManager { get; set; }

		#endregion

		#region Accessors
		public string DisplayName
		{
			get { return string.Format("{0}, {1}", LastName, FirstName); }
		}

		/// <summary>
		/// Passes the decimal text of UserId to cEncryption.Encrypt on every read; nothing is
		/// cached.
		/// </summary>
		public string EncryptUserId
		{
			get { return cEncryption.Encrypt(UserId.ToString()); }
		}
		#endregion

		#region Public
		#region DB Functions


		public static List<ImpersonateUser> ImpersonateUserView(int schoolId, string searchType, string searchValue, int roleId)
		{
			IDataReader dr;
			// A roleId of 0 means no role filter and selects the all-roles query.
			if (roleId == 0)
			{
				dr = ((IDbDataProviderForImpersonate)DbProviderFactory.GetDbProvider(schoolId)).ImpersonateGetListAllRole(searchType, searchValue);
			}
			else {
				dr = ((IDbDataProviderForImpersonate)DbProviderFactory.GetDbProvider(schoolId)).ImpersonateGetList(searchType, searchValue, roleId);
			}
			cList<ImpersonateUser> UserEmailList = cCBO.FillList<ImpersonateUser>(dr);
			return UserEmailList;
		}

		/// <summary>
		/// Fits Comparison&lt;ImpersonateUser&gt;, as in list.Sort(SortImpersonateUser). It orders
		/// by LastName, then FirstName, using culture-sensitive string.CompareTo, so Smith, Ann
		/// sorts before Smith, Bob. A null LastName or FirstName on x throws.
		/// </summary>
		public static int SortImpersonateUser(ImpersonateUser x, ImpersonateUser y)
		{
			int ret = x.LastName.CompareTo(y.LastName);
			if (ret == 0)
			{
				return x.FirstName.CompareTo(y.FirstName);
			}
			else
			{
				return ret;
			}
		}

		#region Save Functions

		public static void LogImpersonate(int schoolId, int userId, int impUserId)
		{
			((IDbDataProviderForImpersonate)DbProviderFactory.GetDbProvider(schoolId)).LogImpersonate(userId, impUserId);
		}
		#endregion
		#endregion
		#endregion

		#region IEquatable
		/// <summary>
		/// Two records are equal when their UserId matches, so Distinct or a HashSet collapses the
		/// same account returned by different searches; GetHashCode below must stay in step with
		/// this.
		/// </summary>
		public bool Equals(ImpersonateUser other)
		{
			//Check whether the compared object is null. 
			if (ReferenceEquals(other, null)) return false;

			//Check whether the compared object references the same data. 
			if (ReferenceEquals(this, other)) return true;

			//Check whether the user ids are equal. 
			return UserId.Equals(other.UserId);
		}

		public override int GetHashCode()
		{

			//Get hash code for the UserId field.
			int hashProductUserId = UserId.GetHashCode();
			return hashProductUserId;
		}
		#endregion
	}	
}
