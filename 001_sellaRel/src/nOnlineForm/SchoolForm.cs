/*
 * Extends OnlineForm with three things: the persona a school form is set up for, the people it
 * goes to grouped under the person each concerns, and the roles needed to view it. Loading goes
 * through FormGet, which fills the form, its payment options, its notifications and its recipient
 * groups. Saving goes through the base class, which calls CommonValidation and then CreateObject
 * or UpdateObject here. Recipients and view roles travel to and from the database as XML strings,
 * built or parsed each time the property is read or set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;

using quateBex;
using quateBex.nBusObjInterfaces.nOnlineForm;
using quateBex.nDalInterfaces;

namespace sellaRel.nOnlineForm
{
	/// <summary>
	/// Subclasses the OnlineForm BLL class for school forms setup.
	/// Includes data contract for SchoolForm.
	/// </summary>
	[DataContractAttribute(Namespace = "")]
	public class SchoolForm : OnlineForm, ISchoolForm
	{
		/// <summary>
		/// The persona_id of the access level used to create the form.
		/// </summary>
		[DataMember]
		[DALColumn("persona_id")]
		public int PersonaId { get; set; }

		/// <summary>
		/// The list of users and their regarding for each recipient of the form.
		/// </summary>
		[DataMember]
		public List<FormRegarding> UsersRegarding { get; set; }

		/// <summary>
		/// The count of the number of regarding entities for the form.
		/// </summary>
		[DataMember]
		[DALColumn("regarding_cnt")]
		public int RegardingCnt { get; set; }

		/// <summary>
		/// The list of RoleIds for the roles a recipient needs for view access of the form.
		/// </summary>
		[DataMember]
		public List<int> ViewAccessRoles { get; set; }

		/// <summary>
		/// Indicates if the Form allows for editing of the form without submission
		/// </summary>
		public bool? InlineEditInd { get; set; }


		/// <summary>
		/// String of the recipients and regardings built from the list of regarding entities and their recipients.
		/// </summary>
		public string RecipientsXml
		{
			// Rebuilt from UsersRegarding on every read, so it always reflects the current lists
			// and is null when there are none.
			get
			{
				return FormRegarding.BuildRecipientsXml(this.UsersRegarding);
			}
		}


		/// <summary>
		/// The Xml of the roles a recipient needs for view access of the form.
		/// </summary>
		[DALColumn("view_access_roles_xml")]
		public string ViewAccessRoleXml
		{
			// The DALColumn attribute routes the database value through the setter, which parses
			// it into ViewAccessRoles. The getter rebuilds the XML from that list, so only roles
			// marked sel=1 survive a round trip.
			get { return this.GetViewAccessRoleXml(); }
			set { this.SetViewAccessRoles(value); }
		}




		/// <summary>
		/// Method that returns the file name for an export of the form's data.
		/// </summary>
		/// <param name="schoolId"></param>
		/// <param name="loggedInUserId"></param>
		/// <param name="onlineFormId"></param>
		/// <returns></returns>
		public static string GetExportFilename(int schoolId, int loggedInUserId, int onlineFormId)
		{
			SchoolForm form = FormGet(schoolId, loggedInUserId, onlineFormId);
			// ToShortDateString uses the current culture's short date pattern. Example: a form
			// named Field Trip gives "Field Trip - ", then that date, then ".csv".
			return form.Name + " - " + DateTime.Today.ToShortDateString().Replace('/', '-').Replace('\\', '-') + ".csv";
		}


		/// <summary>
		/// Method overriding common validation before saving for only the Schoolform subclassed object.
		/// </summary>
		protected override void CommonValidation()
		{
			// Replaces the base rule with a single persona check; base.CommonValidation is not
			// called from here.
			if (this.PersonaId < 1)
				throw new sellaRel.nBlExceptions.cBLException("Persona is required.", sellaRel.nBlExceptions.ExceptionCode.CommonValidationFailed);
		}

		/// <summary>
		/// Method overriding the creation of the Schoolform base object.
		/// </summary>
		/// <param name="loggedInUserId"></param>
		/// <returns></returns>
		protected override int CreateObject(int loggedInUserId)
		{
			// The new id returned by SchoolFormSave is stored before the three notification saves
			// run. AdminRecipients is passed only with the admin notification.
			this.ApplicationFormId = DbProviderFactory.GetDbProvider(school_id.Value).SchoolFormSave(this, GetPmtOptionsXML());
			this.NotificationSave(this.ConfirmNotification, null, 2, 65, 32, loggedInUserId);
			this.NotificationSave(this.AdminNotification, this.AdminRecipients, 1, 65, 32, loggedInUserId);
			this.NotificationSave(this.RemindNotification, null, 4, 67, 32, loggedInUserId);

			// Queue management runs only when a reminder notification exists.
			if (this.RemindNotification != null) { NotificationQueueManage(this.RemindNotification); }

			return this.ApplicationFormId.Value;
		}

		/// <summary>
		/// Method overriding the update by calling our SchoolFormsSave stored procedure for the SchoolForm subclassed object.
		/// </summary>
		/// <param name="loggedInUserId"></param>
		/// <returns></returns>
		protected override int UpdateObject(int loggedInUserId)
		{
			// The id returned by this save is not read. The existing ApplicationFormId is returned
			// instead, and its Value throws InvalidOperationException if it was never set.
			DbProviderFactory.GetDbProvider(this.school_id.Value).SchoolFormSave(this, GetPmtOptionsXML());
			this.NotificationSave(this.ConfirmNotification, null, 2, 65, 32, loggedInUserId);
			this.NotificationSave(this.AdminNotification, this.AdminRecipients, 1, 65, 32, loggedInUserId);
			this.NotificationSave(this.RemindNotification, null, 4, 67, 32, loggedInUserId);

			if (this.RemindNotification != null) { NotificationQueueManage(this.RemindNotification); }

			return this.ApplicationFormId.Value;
		}

		/// <summary>
		/// Method that parses out the_view_access_roles_xml into our List of RoleIds.
		/// </summary>
		/// <param name="roleXml"></param>
		private void SetViewAccessRoles(string roleXml)
		{
			if (string.IsNullOrWhiteSpace(roleXml))
			{
				this.ViewAccessRoles = null;
				return;
			}

			// XElement.Parse throws XmlException on malformed text. The explicit int casts throw
			// ArgumentNullException when a role lacks sel or id, and FormatException when the
			// value is not an integer. Roles whose sel is anything other than 1 are dropped.
			XElement roles = XElement.Parse(roleXml);
			this.ViewAccessRoles = new List<int>(
				from role in roles.Elements("role")
				where (int)role.Attribute("sel") == 1
				select (int)role.Attribute("id"));
		}

		/// <summary>
		/// Method that builds a the role xml string to send to the stored procedure based on our List of RoleIds.
		/// </summary>
		/// <returns></returns>
		private string GetViewAccessRoleXml()
		{
			string roleXml = null;
			// A null or empty list yields null rather than an empty roles element. Example: roles
			// 3 and 7 give a roles element containing role id="3" sel="1" and role id="7" sel="1".
			if (ViewAccessRoles != null && ViewAccessRoles.Count > 0)
			{
				IEnumerable<XElement> role =
					from r in ViewAccessRoles
					select new XElement("role",
						new XAttribute("id", r),
						new XAttribute("sel", 1));

				roleXml = new XElement("roles", role).ToString();
			}
			return roleXml;
		}


		/// <summary>
		/// Retrieves a list of forms that a persona (parent/student) can have access to.
		/// </summary>
		/// <param name="schoolId"></param>
		/// <param name="loggedInUserId"></param>
		/// <param name="personaId">Persona(Parent/Student) Online Form setup for</param>
		/// <returns>returns list of forms categorized by online form status</returns>
		public static List<SchoolForm> ListGet(int schoolId, int loggedInUserId, int personaId)
		{
			// Only the columns of the persona query are filled and UsersRegarding stays unset.
			// FormRegarding.FormRecipientsFill can add recipients to these forms afterwards with
			// one query.
			cList<SchoolForm> forms = cCBO.FillList<SchoolForm>(
				DbProviderFactory.GetDbProvider(schoolId).SchoolFormPersonaGet(loggedInUserId, personaId));
			return forms;
		}


		/// <summary>
		/// Gets all values for a given online application
		/// </summary>
		/// <param name="onlineFormId"></param>
		/// <returns>containing online application main properties</returns>
		public static SchoolForm FormGet(int schoolId, int loggedInUserId, int onlineFormId)
		{
			SchoolForm form = cCBO.FillType<SchoolForm>(
				DbProviderFactory.GetDbProvider(schoolId).SchoolFormGet(loggedInUserId, onlineFormId));
			// Payment options are parsed only when PaymentXML holds text.
			if (form != null && !string.IsNullOrEmpty(form.PaymentXML))
			{
				form.FillPaymentOptions(form.PaymentXML);
			}
			// When no form is read, the null from FillType is returned without loading
			// notifications or recipients.
			if (form != null)
			{
				form.NotificationsGet(schoolId, loggedInUserId);
				form.UsersRegarding = FormRegarding.FormRecipientsGet(schoolId, loggedInUserId, onlineFormId);
			}
			return form;
		}
	}
}
