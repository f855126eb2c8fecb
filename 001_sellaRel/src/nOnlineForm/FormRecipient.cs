using System;
using System.Runtime.Serialization;

using quateBex;
using System.Data;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nOnlineForm
{
	/// <summary>
	/// Data contract for a Form Recipient.
	/// </summary>
	[DataContractAttribute(Namespace = "")]
	public class FormRecipient : BaseObj
	{
		/// <summary>
		/// The User Id of the recipient of the Form.
		/// </summary>
		[DataMember]
		[DALColumn("recipient_user_id")]
		public int UserId { get; set; }

		/// <summary>
		/// The first name of the recipient of the Form.
		/// </summary>
		[DataMember]
		[DALColumn("recipient_first_name")]
		public String FirstName { get; set; }

		/// <summary>
		/// The last name of the recipient of the Form.
		/// </summary>
		[DataMember]
		[DALColumn("recipient_last_name")]
		public String LastName { get; set; }

		/// <summary>
		/// The Regarding Id of the Regarding of the Form.
		/// </summary>
		[DataMember]
		[DALColumn("regarding_user_id")]
		public int RegardingUserId { get; set; }

		/// <summary>
		/// Indicates the R46_SCHOOL_REL_CODES related to the recipient and regarding.
		/// </summary>
		[DataMember]
        [DALColumn("rel_id")]
        public int RelId { get; set; }

		/// <summary>
		/// Indicates if the recipient is selected to receive Form.
		/// </summary>
		[DataMember]
        [DALColumn("selected_ind")]
        public bool Selected { get; set; }

		/// <summary>
		/// R81_OA_APPLICATION_STATUSES status_id that indicates the status the Form is currently in.
		/// </summary>
		[DataMember]
        [DALColumn("application_status")]
        public int? FormStatusId { get; set; }

		/// <summary>
		/// Indicates if the recipient has indicated as signed the Form.
		/// </summary>
		[DataMember]
        [DALColumn("recipient_signed_ind")]
        public bool RecipientSigned { get; set; }

		/// <summary>
		/// Indicates if the Form has been marked as completed.
		/// The form has been completed by the recipient and signed by the form owner.
		/// </summary>
		[DataMember]
        [DALColumn("form_signed_ind")]
        public bool FormSigned { get; set; }


		/// <summary>
		/// R81_OA_APPLICATION_FORMS application_form_id of the Form.
		/// </summary>
		[DALColumn("oa_application_form_id")]
		public int? ApplicationFormId { get; set; }

		/// <summary>
		/// The regarding's full name
		/// </summary>
		[DALColumn("regarding_name")]
		public string RegardingName { get; set; }

		/// <summary>
		/// The regarding's first name
		/// </summary>
		[DALColumn("regarding_first_name")]
		public string RegardingFirstName { get; set; }

		/// <summary>
		/// The regarding's last name
		/// </summary>
		[DALColumn("regarding_last_name")]
		public string RegardingLastName { get; set; }

		/// <summary>
		/// the recipient's full name
		/// </summary>
		[DALColumn("recipient_name")]
		public string Name { get; set; }

	    // Members that only tFormRecipient.cs had (that copy stays out of the build).
        public FormRecipient() { }
	}
}
