/*
 * Loads form recipient rows through the school's data provider and regroups them so each person a
 * form concerns holds the list of people who receive it. Every loader reads rows with
 * cCBO.FillList and passes them to ParseRecipients. ParseRecipients keeps only one form's rows
 * when given a form id, then groups on the regarding fields. BuildRecipientsXml goes the other
 * way: it flattens the grouped lists into the XML a SchoolForm sends when it is saved.
 * SchoolForm.FormGet fills UsersRegarding through FormRecipientsGet and reads it back through this
 * XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml.Linq;
using System.Runtime.Serialization;

using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nOnlineForm;
using clEnum;


namespace sellaRel.nOnlineForm
{
	/// <summary>
	/// The data contract for Form Regarding.
	/// </summary>
	[DataContractAttribute(Namespace = "")]
	public class FormRegarding : BaseObj
	{
		/// <summary>
		/// The user Id of the regarding entity.
		/// </summary>
		[DataMember]
		[DALColumn("regarding_user_id")]
		public int UserId { get; set; }

		/// <summary>
		/// The first name of the regarding entity.
		/// </summary>
		[DataMember]
		[DALColumn("regarding_first_name")]
		public String FirstName { get; set; }

		/// <summary>
		/// The last name of the regarding entity.
		/// </summary>
		[DataMember]
		[DALColumn("regarding_last_name")]
		public String LastName { get; set; }

		/// <summary>
		/// The list of recipients associated with the regarding entity.
		/// </summary>
		[DataMember]
		public List<FormRecipient> Recipients { get; set; }

		/// <summary>
		/// The get name of the regarding entity
		/// </summary>
		[DALColumn("regarding_name")]
		public string Name { get; set; }

		/// <summary>
		/// Method that retrieves a list of regarding objects, each containing their recipients.
		/// </summary>
		/// <param name="schoolId"></param>
		/// <param name="loggedInUserId"></param>
		/// <param name="onlineFormId"></param>
		/// <param name="Selected"></param>
		/// <param name="Submitted"></param>
		/// <returns></returns>
		public static List<FormRegarding> FormRecipientsGet(int schoolId, int loggedInUserId, int onlineFormId, bool? Selected, bool? Submitted)
		{
			cList<FormRecipient> recipients;
			// Selected and Submitted are passed straight through as nullable filters. The third
			// argument, which FormRecipientsFill uses for a persona id, is null here, so rows are
			// picked by form id.
			IDataReader infoDR = DbProviderFactory.GetDbProvider(schoolId).SchoolFormRecipientsGet(loggedInUserId, onlineFormId, null, Selected, Submitted);
			recipients = cCBO.FillList<FormRecipient>(infoDR);
			return ParseRecipients(recipients, onlineFormId);
		}


		/// <summary>
		/// Method that retrieves a list of regarding objects, each containing their recipients.
		/// </summary>
		/// <param name="loggedInUserId"></param>
		/// <param name="schoolId"></param>
		/// <param name="onlineFormId"></param>
		/// <returns></returns>
		public static List<FormRegarding> FormRecipientsGet(int schoolId, int loggedInUserId, int onlineFormId)
		{
			cList<FormRecipient> recipients;
			IDataReader infoDR = DbProviderFactory.GetDbProvider(schoolId).SchoolFormRecipientsGet(loggedInUserId, onlineFormId, null, null, null);
			recipients = cCBO.FillList<FormRecipient>(infoDR);
			return ParseRecipients(recipients, onlineFormId);
		}

		/// <summary>
		/// Method that retrieves a list of regarding objects, each containing their recipients.
		/// </summary>
		/// <param name="loggedInUserId"></param>
		/// <param name="schoolId"></param>
		/// <param name="onlineFormId"></param>
		/// <returns></returns>
		public static List<FormRegarding> FormRecipientsOutstandingGet(int schoolId, int loggedInUserId, int onlineFormId)
		{
			cList<FormRecipient> recipients;
			// Passes true and false where the five-argument overload passes Selected and
			// Submitted, so this is that overload with both filters fixed.
			IDataReader infoDR = DbProviderFactory.GetDbProvider(schoolId).SchoolFormRecipientsGet(loggedInUserId, onlineFormId, null, true, false);
			recipients = cCBO.FillList<FormRecipient>(infoDR);
			return ParseRecipients(recipients, onlineFormId);
		}

		/// <summary>
		/// Method that retrieves a list of regarding objects, each containing their recipients.
		/// </summary>
		/// <param name="loggedInUserId"></param>
		/// <param name="schoolId"></param>
		/// <param name="personaId"></param>
		/// <param name="forms"></param>
		/// <returns></returns>
		public static List<SchoolForm> FormRecipientsFill(int schoolId, int loggedInUserId, int personaId, List<SchoolForm> forms)
		{
			cList<FormRecipient> recipients;
			// One query serves the whole persona instead of one query per form. The form id is
			// left null so every row comes back, and each form then takes its own share below.
			IDataReader infoDR = DbProviderFactory.GetDbProvider(schoolId).SchoolFormRecipientsGet(loggedInUserId, null, personaId, null, null);
			recipients = cCBO.FillList<FormRecipient>(infoDR);
			foreach (SchoolForm form in forms)
			{
				// ParseRecipients filters the shared list by this form's ApplicationFormId, so
				// each form gets only its own rows. The forms are changed in place and the same
				// list is returned.
				form.UsersRegarding = ParseRecipients(recipients, form.ApplicationFormId);
			}
			return forms;
		}

		/// <summary>
		/// Method that retrieves a list of regarding objects, each containing their recipients.
		/// </summary>
		/// <param name="loggedInUserId"></param>
		/// <param name="onlineFormId"></param>
		/// <param name="formType"></param>
		/// <param name="roleId"></param>
		/// <param name="schoolYearLabel"></param>
		/// <param name="gradeId"></param>
		/// <param name="groupId"></param>
		/// <param name="associationId"></param>
		/// <param name="schoolId"></param>
		/// <param name="searchText"></param>
		/// <returns></returns>
		public static List<FormRegarding> FormRecipientsFinder(int schoolId, int loggedInUserId, int? onlineFormId, int? formType, int? roleId, string schoolYearLabel,
			int? gradeId, int? groupId, int? associationId, string searchText)
		{
			cList<FormRecipient> recipients;
            IDataReader infoDR = DbProviderFactory.GetDbProvider(schoolId).SchoolFormRecipientsFinder(loggedInUserId, onlineFormId, formType, roleId,
				schoolYearLabel, gradeId, groupId, associationId, searchText);
			recipients = cCBO.FillList<FormRecipient>(infoDR);
			// onlineFormId may be null here; ParseRecipients then skips its form filter and groups
			// every row the finder returned.
			return ParseRecipients(recipients, onlineFormId);
		}

		/// <summary>
		/// Method that organizes the list of recipients into each regarding they are associated with.
		/// </summary>
		/// <param name="recipients"></param>
		/// <param name="onlineFormId"></param>
		/// <returns></returns>
		public static List<FormRegarding> ParseRecipients(List<FormRecipient> recipients, int? onlineFormId)
		{
			// An empty list, never null, is returned when recipients is null or empty or when no
			// row matches the form.
			List<FormRegarding> regarding = new List<FormRegarding>();
			if (recipients != null && recipients.Count > 0)
			{
				// A row whose ApplicationFormId is null never equals a given form id, so it is
				// dropped when a form id is supplied.
				var joinedList = onlineFormId.HasValue ? recipients.Where(r => r.ApplicationFormId == onlineFormId) : recipients;
				// The key is an anonymous type, which compares all four fields by value. Two rows
				// with the same RegardingUserId but different name fields therefore land in
				// separate groups. Groups come out in the order their key first appears. Example:
				// rows for regarding 10, 10 and 20 give two entries, 10 with two recipients and 20
				// with one.
				var grouped = joinedList.GroupBy(r => new { UserId = r.RegardingUserId, Name = r.RegardingName, r.RegardingFirstName, r.RegardingLastName });

				foreach (var group in grouped)
				{
					FormRegarding reg = new FormRegarding { UserId = group.Key.UserId, Name = group.Key.Name,
                        FirstName = group.Key.RegardingFirstName, LastName = group.Key.RegardingLastName };
					reg.Recipients = group.ToList();
					regarding.Add(reg);
				}

			}
			return regarding;
		}

		/// <summary>
		/// Method that builds the xml of regarding - recipient combinations for the Form.
		/// </summary>
		/// <param name="usersRegarding"></param>
		/// <returns></returns>
		public static string BuildRecipientsXml(List<FormRegarding> usersRegarding)
		{
			// Null is returned, not an empty element, when usersRegarding is null or empty. A
			// non-empty list whose entries all lack recipients still yields an empty recipients
			// element.
			string recipientsXml = null;
			XElement recipientsEl = new XElement("recipients");
			if (usersRegarding != null && usersRegarding.Count > 0)
			{
				foreach (FormRegarding regarding in usersRegarding)
				{
					if (regarding.Recipients != null && regarding.Recipients.Count > 0)
					{
						foreach (FormRecipient recipient in regarding.Recipients)
						{
							// One rec element is written per regarding-recipient pair, and
							// Convert.ToInt32 turns Selected into 1 or 0. Example: regarding 10
							// with selected recipient 5 gives rec reg_user_id="10" rec_user_id="5"
							// sel="1".
							XElement recipEl = new XElement("rec");
							recipEl.SetAttributeValue("reg_user_id", regarding.UserId);
							recipEl.SetAttributeValue("rec_user_id", recipient.UserId);
							recipEl.SetAttributeValue("sel", Convert.ToInt32(recipient.Selected));
							recipientsEl.Add(recipEl);
						}
					}
				}
				recipientsXml = recipientsEl.ToString();
			}
			return recipientsXml;
		}

	    // Members that only tFormRecipient.cs had (that copy stays out of the build).
        /// <summary>
        /// Fetch All Recipients for the specified school and application form.  If no
        ///     applicationFormId is provided, it fetches all recipients on the system
        ///     this user may send an online form to.
        /// </summary>
        public static List<FormRegarding> FormRecipientsFinder(int schoolId, int loggedInUserId, int? onlineFormId,
                                                                int? roleId, string schoolYearLabel, int? gradeId,
                                                                int? groupId, int? associationId, string searchText)
        {
            cList<FormRecipient> recipients =
                cCBO.FillList<FormRecipient>(((IDbDataProviderForSchoolForm)DbProviderFactory.GetDbProvider(schoolId))
                                            .SchoolFormRecipientsFinder(loggedInUserId, onlineFormId,
                                                                        roleId, schoolYearLabel, gradeId,
                                                                        groupId, associationId, searchText));

            return ParseRecipients(recipients, onlineFormId);
        }
	}
}
