/*
 * Represents a user row returned by an impersonation search and provides the search itself, an
 * ordering by last name and then first name, and the logging of an impersonation.
 * ImpersonateUserView picks one of two provider queries depending on the role filter and maps the
 * reader rows into the list. SortImpersonateUser can be passed to List.Sort on that result, and
 * LogImpersonate records the impersonation through the provider. Equality and hashing use UserId
 * alone.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using sellaRel.nTools;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nUserManagement
{
    /// <summary>
    /// The empty contract namespace leaves serialized element names unqualified. Only members
    /// marked DataMember are serialized, so DisplayName and EncryptUserId are left out.
    /// </summary>
    [DataContract(Namespace = "")]
    public class ImpersonateUser : BaseObj, IEquatable<ImpersonateUser>
    {
        #region data members

        private string _fullName;
        private string _firstName;
        private string _lastName;
        private string _role;
        private string _email;
        private string _businessName;
        private string _hostId;
        private int _userId;
        private bool _platformManager;

        #endregion

        #region prortperties

        [DataMember]
        [DALColumn("Full Name")]
        public string FullName
        {
            get => _fullName;
            set => _fullName = value;
        }

        [DataMember]
        [DALColumn("First Name")]
        public string FirstName
        {
            get => _firstName;
            set => _firstName = value;
        }

        [DataMember]
        [DALColumn("Last Name")]
        public string LastName
        {
            get => _lastName;
            set => _lastName = value;
        }

        [DataMember]
        [DALColumn("Role")]
        public string Role
        {
            get => _role;
            set => _role = value;
        }

        [DataMember]
        [DALColumn("Email")]
        public string Email
        {
            get => _email;
            set => _email = value;
        }

        [DataMember]
        [DALColumn("Business Name")]
        public string BusinessName
        {
            get => _businessName;
            set => _businessName = value;
        }

        /// <summary>
        ///     Host Id is no longer Id it's a set of alphanumeric's which was used to link a security
        ///     identity. We left the name here for the purpose of consistency. User Id was defined
        ///     with a new generic column for real user id.
        /// </summary>
        [DataMember]
        [DALColumn("Host ID")]
        public string HostId
        {
            get => _hostId;
            set => _hostId = value;
        }

        [DataMember]
        [DALColumn("User ID")]
        public int UserId
        {
            get => _userId;
            set => _userId = value;
        }

        [DataMember]
        [DALColumn("platform_manager")]
        public bool PlatformManager
        {
            get => _platformManager;
            set => _platformManager = value;
        }

        /// <summary>
        /// Formats as the last name, a comma and a space, then the first name. A null name becomes
        /// an empty part.
        /// </summary>
        public string DisplayName => string.Format("{0}, {1}", LastName, FirstName);

        /// <summary>
        /// Computed on every read from the current UserId, and the encryption itself is done by
        /// cEncryption.
        /// </summary>
        public string EncryptUserId => cEncryption.Encrypt(UserId.ToString());

        #endregion

        #region public static methods

        public static List<ImpersonateUser> ImpersonateUserView(int schoolId, string searchType, string searchValue,
            int roleId)
        {
            IDataReader dr;

            // A roleId of 0 searches across all roles, and any other value limits the search to
            // that role.
            if (roleId == 0)
            {
                dr = ((IDbDataProviderForImpersonate)DbProviderFactory.GetDbProvider(schoolId)).
                    ImpersonateGetListAllRole(searchType, searchValue);
            }
            else
            {
                dr = ((IDbDataProviderForImpersonate)DbProviderFactory.GetDbProvider(schoolId)).
                    ImpersonateGetList(searchType, searchValue, roleId);
            }

            cList<ImpersonateUser> lst = cCBO.FillList<ImpersonateUser>(dr);

            return lst;
        }

        /// <summary>
        /// Matches the Comparison&lt;ImpersonateUser&gt; shape. It orders by LastName and falls
        /// back to FirstName only when the last names tie.
        /// </summary>
        public static int SortImpersonateUser(ImpersonateUser x, ImpersonateUser y)
        {
            int result = x.LastName.CompareTo(y.LastName);
            if (result == 0)
            {
                return x.FirstName.CompareTo(y.FirstName);
            }

            return result;
        }

        /// <summary>
        ///     Logs an action where by a user has impersonated to another
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="userId"></param>
        /// <param name="impUserId"></param>
        public static void LogImpersonate(int schoolId, int userId, int impUserId)
        {
            ((IDbDataProviderForImpersonate)DbProviderFactory.GetDbProvider(schoolId)).LogImpersonate(userId, impUserId);
        }

        /// <summary>
        /// Two instances with the same UserId are equal even if their names or email differ, so a
        /// HashSet of search results collapses duplicate rows for one user.
        /// </summary>
        public bool Equals(ImpersonateUser other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;

            return UserId.Equals(other.UserId);
        }

        /// <summary>
        /// Kept consistent with Equals because the hash depends on UserId alone, so UserId 42
        /// hashes to 42.
        /// </summary>
        public override int GetHashCode()
        {
            int hashUserId = UserId.GetHashCode();
            return hashUserId;
        }

        #endregion
    }
}
