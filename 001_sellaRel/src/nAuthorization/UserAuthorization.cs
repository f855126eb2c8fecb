/*
 * Holds the result of a user check and looks it up by product key, school name, user name and
 * password. CheckUser picks the provider by school name, runs ValidateUserByRole on it and fills
 * one UserAuthorization from what it returns.
 */
using quateBex;
using quateBex.nDalInterfaces;


namespace sellaRel.nAuthorization
{
	public class UserAuthorization : BaseObj 
    {
		#region "Properties"

		private int _user_id;
		public int user_id
		{
			get { return (this._user_id); }
			set { this._user_id = value; }
		}
		
		private string _user_name;
        public string user_name
        {
			get { return (this._user_name); }
			set { this._user_name = value; }
		}

		private string _password;
        public string password
        {
			get { return (this._password); }
			set { this._password = value; }
		}


		private string _product_auth_key;
        public string product_auth_key
        {
			get { return (this._product_auth_key); }
			set { this._product_auth_key = value; }
        }

        private int _vendor_id;
        public int vendor_id
        {
			get { return (this._vendor_id); }
			set { this._vendor_id = value; }
        }

		#endregion

        #region "STATIC METHODS"

        public static UserAuthorization CheckUser(string product_auth_key, string school_name, string user_name, string password)
        {
		    string actionString = "CheckUser(" + school_name + "," + user_name + ")";
		    // Logged with school id and user id both 0, since neither is known before validation,
		    // and the action text carries the school and user names instead.
		    cLogger.LogBLAction(0, 0, actionString);

		    return cCBO.FillType<UserAuthorization>(((IDbDataProviderForAuthorization)DbProviderFactory.GetDbProviderForSchoolName(school_name)).ValidateUserByRole(product_auth_key, school_name, user_name, password));
	    }
		
		#endregion
}
}
