/*
 * Carries a user's login details, mapped from database columns, and loads and saves them per
 * school: password and its type and change date, deny status, email, names and last login.
 * LoginInfoGet fills an object from the provider's row, then sets the school id and user id on it.
 * UpdateObject later relies on that school id to pick the provider when saving.
 */
#region USING ...

using System;
using System.Xml.Serialization;

using quateBex;
using clEnum;

using quateBex.nBusObjInterfaces.nUserManagement;

using System.Runtime.Serialization;

#endregion

namespace sellaRel.nUserManagement
{
	[DataContract]
	public class LoginInfo: BaseObj, ILoginInfo
	{
		protected string _user_name;

		// non-db ...
		[DataMember] public int UserId {get; set;}

		// DALColumn mappings ...
		[DataMember][DALColumn("password")] public string Password {get; set;}
		[DataMember][DALColumn("p_type")] public int PasswordType {get; set;}
		[DataMember][DALColumn("last_password_change_date")] public DateTime PasswordChanged {get; set;}
		
		[DALColumn("user_name")][DataMember] public string UserName 
		{	  
			get	{ return _user_name;}
			// Every assignment marks the object dirty, even when the value is unchanged. Non-empty
			// names are trimmed, so "  jdoe " is stored as "jdoe". Null and empty strings are
			// stored as given.
			set 
			{
				MakeDirty();
				if( value != null && value != "" )
					_user_name = value.Trim();
				else
					_user_name = value;
			}
		}
	  	
		[DataMember][DALColumn("deny_date")] public DateTime DenyDate {get; set;}
		[DataMember][DALColumn("deny_type")] public string DenyType {get; set;}
		[DALColumn("deny_by_user")][DataMember] public string DenyByUser {get; set;}
		[DALColumn("created_by_user")][DataMember] public string CreatedByUser {get; set;}
		[DataMember][DALColumn("email")] public string Email {get; set;}
		[DALColumn("email_bad")][DataMember] public string EmailBad {get; set;}
		[DataMember][DALColumn("firstname")] public string FirstName {get; set;}
		[DALColumn("lastname")][DataMember] public string LastName {get; set;}
		[DataMember][DALColumn("last_login_date")] public DateTime LastLoginDate {get; set;}
        

        #region FACTORY METHODS ...

        public static LoginInfo LoginInfoGet(			
            int schoolId, 
            int userId)
        {
            LoginInfo retObj = cCBO.FillType<sellaRel.nUserManagement.LoginInfo>(
                ((quateBex.nDalInterfaces.IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId)).LoginInfoGet(
                    userId));
            
			retObj.school_id = schoolId; 
            retObj.UserId = userId; return retObj;
		}

        /// <summary>
        /// Update returns the number of rows updated.
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        protected override int UpdateObject(int loggedInUserId)
        {
            // school_id must have a value here, because .Value on an empty nullable throws
            // InvalidOperationException. The provider's result is returned as the count of updated
            // rows.
            int rc = ((quateBex.nDalInterfaces.IDbDataProviderForUser)DbProviderFactory.GetDbProvider(this.school_id.Value)).LoginInfoSave(loggedInUserId, this);
            return rc;
        }

		#endregion
	}  // end of class
}
