namespace quateBex.nBusObjInterfaces.nUserManagement
{
	/// <summary>
	/// Address business object
	/// </summary>
    public interface IAddress : IBaseObj
    {
		/// <summary>
		/// address_id int
		/// </summary>
		int address_id { get; set; }
		/// <summary>
		/// addressline1 vc(80), nullable
		/// </summary>
		string addressline1 { get; set; }
		/// <summary>
		/// addressline2 vc(80), nullable
		/// </summary>
		string addressline2 { get; set; }
		/// <summary>
		/// addressline3 vc(80), nullable
		/// </summary>
		string addressline3 { get; set; }
		/// <summary>
		/// city vc(30), nullable
		/// </summary>
		string city { get; set; }
		/// <summary>
		/// state_short char(2), nullable
		/// </summary>
		string state_short { get; set; }
		/// <summary>
		/// vc(30), nullable
		/// </summary>
		string zip { get; set; }
		/// <summary>
		/// vc(20), nullable
		/// </summary>
		string country { get; set; }
		/// <summary>
		/// vc(30), nullable
		/// </summary>
		string region { get; set; }
		/// <summary>
		/// char(1), nullable
		/// </summary>
		string b_or_h { get; set; }
		/// <summary>
		/// vc(30), nullable
		/// </summary>
		string province { get; set; }
		/// <summary>
		/// bit, default 0, nullable
		/// </summary>
		bool? mail_ind { get; set; }
		/// <summary>
		/// From DAL layer only
		/// Returns the integer representation of mail_ind field.
		/// null for null value, 1 for true and 0 for false
		/// </summary>
		int mail_ind_int { get;}
		/// <summary>
		/// vc(150), nullable
		/// </summary>
		string label_salutation { get; set; }
		/// <summary>
		/// vc(150), nullable
		/// </summary>
		string formal_salutation { get; set; }
		/// <summary>
		/// vc(150), nullable
		/// </summary>
		string household_salutation { get; set; }
        /// <summary>
        /// int, not null
        /// </summary>
        int address_type_id { get; set; }
        /// <summary>
        /// bit, nullable
        /// </summary>
        bool? primary_ind { get; set; }
		/// <summary>
		/// int, not null, identifying which user this address belongs to
		/// </summary>
		int user_id { get; set; }
    }
}
