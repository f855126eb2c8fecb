/*
 * Reads and saves a user's emergency contact phones and emails within one school. The phone and
 * email gets load rows through the school's data provider. For view-only callers, the gets pass
 * the rows through CheckViewAccessSecurity, which drops or blanks each contact according to the
 * viewer's ec_phone and ec_email field rights. Every surviving row is then stamped with the school
 * and the subject user. The static UsePublishFields and IsAdmin flags are kept per thread and
 * are set by the gets just before filtering. Saves run the other way: EmergencyContactManager
 * turns a whole contact list into one attribute-only XML string and hands it to the provider in a
 * single call.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Globalization;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using sellaRel.nBlExceptions;

namespace sellaRel.nUserManagement
{
	[DataContract(Namespace = "")]
	public class EmergencyContact : BaseObj
	{
		#region Properties

		/// <summary>
		/// Carries no DataMember attribute, so it is left out of serialized output, and nothing in
		/// this class assigns it.
		/// </summary>
		public cEnum.EmcTypeId ContactTypeId { get; set; }
		
		[DataMember]
		[DALColumn("user_id")]
		public int UserId { get; set; }

		[DataMember]
		[DALColumn("contact_id")]
		public int ContactId { get; set; }

		[DataMember]
		[DALColumn("contact_email_id")]
		public int ContactEmailId { get; set; }

		[DataMember]
		[DALColumn("contact_phone_id")]
		public int ContactPhoneId { get; set; }

		[DataMember]
		[DALColumn("user_contact_id")]
		public int UserContactId { get; set; }

		[DataMember]
		[DALColumn("firstname")]
		public string FirstName { get; set; }

		[DataMember]
		[DALColumn("lastname")]
		public string LastName { get; set; }
		
		/// <summary>
		/// Mapped to both the relationship and rel_description columns. The save XML writes it back
		/// as rel_description.
		/// </summary>
		[DataMember]
		[DALColumn("relationship")]
		[DALColumn("rel_description")]
		public string Relationship { get; set; }

		[DataMember]
		[DALColumn("rel_user_id")]
		public int RelationshipUserId { get; set; }

		[DataMember]
		[DALColumn("rel_id")]
		public int RelationshipId { get; set; }

		/// <summary>
		/// This flag and PublishInd below have no DataMember attribute, so neither appears in
		/// serialized output.
		/// </summary>
		public bool InactiveInd { get; set; }

		public bool PublishInd { get; set; }

		/// <summary>
		/// Has no column mapping, so it is set by the caller rather than loaded. It reaches the
		/// database only through the save XML, as delete_ind with the text True or False.
		/// </summary>
		[DataMember]
		public bool DeleteInd { get; set; }

		/// <summary>
		/// The serialized name ContactCallDialerInd differs from the property's spelling, so
		/// clients must use the serialized name. The save XML writes the enum's integer value.
		/// </summary>
		[DataMember(Name = "ContactCallDialerInd")]
		[DALColumn("call_dialer_ind")]
		public cEnum.CallDialerType ContactCallDailerInd { get; set; }

        [DataMember(Name="Email")]
        [DALColumn("email")]
        public string Email { get; set; }


        /// <summary>
        /// The backing field _phoneNumber is what CheckViewAccessSecurity clears when phone access
        /// is denied.
        /// </summary>
        [DataMember]
        [DALColumn("phone_number")]
        public string PhoneNumber 
        {
            get { return _phoneNumber; }
            set { _phoneNumber = value; }
        }

        [DataMember(Name="PhoneType")]
        [DALColumn("phone_type")]
        public string PhoneType { get; set; }

        [DataMember]
        [DALColumn("phone_index_id")]
        public int PhoneIndexId { get; set; }

        [DataMember]
        [DALColumn("phone_id")]
        public int PhoneId { get; set; }

        [DataMember(Name="SortOrder")]
        [DALColumn("sort_order")]
        public int SortOrder { get; set; }
		private string _phoneNumber;
		/// <summary>
		/// These flags are static but kept per thread, so concurrent calls do not share them. The gets assign them
		/// immediately before filtering, and the per-contact check reads them rather than taking
		/// them as arguments.
		/// </summary>
		[System.ThreadStatic]
		private static bool _usePublishFields;
		private static bool UsePublishFields { get { return _usePublishFields; } set { _usePublishFields = value; } }
		/// <summary>
		/// The gets reset this to false; the list filter then replaces it with the viewer's admin
		/// status before any contact is checked.
		/// </summary>
		[System.ThreadStatic]
		private static bool _isAdmin;
		private static bool IsAdmin { get { return _isAdmin; } set { _isAdmin = value; } }
		#endregion

		#region Public

		#region Gets

		/// <summary>
		/// Loads userId's phone contacts as seen by loggedInUserId. A userId of 0 is rejected
		/// before any database work. With VIEW_ACCESS the rows pass through the field-rights
		/// filter; any other permission value returns them unfiltered.
		/// </summary>
		public static List<EmergencyContact> EmergencyContactPhoneGet(int schoolId, int loggedInUserId, int userId, cEnum.eTypeOfPermission ePermission)
		{
			if (userId == 0) {
				throw (new cBLException("user_id is required.", ExceptionCode.PARAMETER_NOTPROVIDED));
			}
			IDbDataProviderForEmergencyContact _providerEmergencyContact = (IDbDataProviderForEmergencyContact)DbProviderFactory.GetDbProvider(schoolId);
			List<EmergencyContact> list = cCBO.FillList<EmergencyContact>(_providerEmergencyContact.EmergencyContactPhoneGet(userId, loggedInUserId));
			if (ePermission == cEnum.eTypeOfPermission.VIEW_ACCESS)
			{
				// Must run before the filter call, because the per-contact check reads these
				// static values.
				UsePublishFields = true;
				IsAdmin = false;
				list = CheckViewAccessSecurity(list, loggedInUserId, userId, schoolId);
			}
			// Runs after filtering, so only surviving contacts are stamped; UserId is overwritten
			// with the requested user whatever the row held.
			foreach (EmergencyContact ec in list)
            {
                ec.school_id = schoolId;
				ec.UserId = userId;
			}
			return list;
		}

		/// <summary>
		/// Same flow as the phone get, but for email rows: the same zero check, the same
		/// VIEW_ACCESS filter and the same stamping.
		/// </summary>
		public static List<EmergencyContact> EmergencyContactEmailGet(int schoolId, int loggedInUserId, int userId, cEnum.eTypeOfPermission ePermission)
		{
			if (userId == 0) {
				throw (new cBLException("user_id is required.", ExceptionCode.PARAMETER_NOTPROVIDED));
			}
			IDbDataProviderForEmergencyContact _providerEmergencyContact = (IDbDataProviderForEmergencyContact)DbProviderFactory.GetDbProvider(schoolId);
			List<EmergencyContact> list = cCBO.FillList<EmergencyContact>(_providerEmergencyContact.EmergencyContactEmailGet(userId, loggedInUserId));
			if (ePermission == cEnum.eTypeOfPermission.VIEW_ACCESS)
			{
				UsePublishFields = true;
				IsAdmin = false;
				list = CheckViewAccessSecurity(list, loggedInUserId, userId, schoolId);
			}
			foreach (EmergencyContact ec in list)
			{
                ec.school_id = schoolId;
				ec.UserId = userId;
			}
			return list;
		}

		/// <summary>
		/// Loads the phone rows of the contact entry chosen by id. No view-access filter runs here:
		/// rows come back as the provider returns them, stamped with school and user.
		/// </summary>
		public static List<EmergencyContact> EmergencyContactFormPhoneGet(int schoolId, int loggedInUserId, int userId, int id, cEnum.eTypeOfPermission ePermission)
		{
			if (userId == 0)
			{
                throw (new cBLException("user_id is required.", ExceptionCode.PARAMETER_NOTPROVIDED));
			}
			IDbDataProviderForEmergencyContact _providerEmergencyContact = (IDbDataProviderForEmergencyContact)DbProviderFactory.GetDbProvider(schoolId);
			List<EmergencyContact> list = cCBO.FillList<EmergencyContact>(_providerEmergencyContact.EmergencyContactFormPhoneGet(userId, loggedInUserId, id));
			foreach (EmergencyContact ec in list)
			{
                ec.school_id = schoolId;
				ec.UserId = userId;
			}
			return list;
		}

		/// <summary>
		/// Email counterpart of EmergencyContactFormPhoneGet, with the same zero check and no field
		/// filtering.
		/// </summary>
		public static List<EmergencyContact> EmergencyContactFormEmailGet(int schoolId, int loggedInUserId, int userId, int id, cEnum.eTypeOfPermission ePermission)
		{
            if (userId == 0)
            {
                throw (new cBLException("user_id is required.", ExceptionCode.PARAMETER_NOTPROVIDED));
            }
            IDbDataProviderForEmergencyContact _providerEmergencyContact = (IDbDataProviderForEmergencyContact)DbProviderFactory.GetDbProvider(schoolId);
            List<EmergencyContact> list = cCBO.FillList<EmergencyContact>(_providerEmergencyContact.EmergencyContactFormEmailGet(userId, loggedInUserId, id));
            foreach (EmergencyContact ec in list)
            {
                ec.school_id = schoolId;
                ec.UserId = userId;
            }
            return list;
		}

		#endregion

		#endregion

		#region Private

        /// <summary>
        /// The callers pass the viewer as userId and the subject as viewUserId. One FieldAccess is
        /// built for that pair and loaded with both profile and publish field rules. The method
        /// also fixes IsAdmin for the viewer, then runs the per-contact check on each row. Rows the
        /// check returns null for are dropped, so the result can be shorter than the input, or
        /// empty.
        /// </summary>
        private static cList<EmergencyContact> CheckViewAccessSecurity(List<EmergencyContact> ecList, int userId, int viewUserId, int schoolId )
		{
			cList<EmergencyContact> tmpList = new cList<EmergencyContact>();
			nAuthorization.FieldAccess fldAccess = new nAuthorization.FieldAccess();
			fldAccess.GetProfileFields(userId, viewUserId, schoolId);
			fldAccess.GetPublishFields(userId, viewUserId, schoolId);

            // Overwrites the false set by the calling get; the per-contact overload reads this
            // static value.
            IsAdmin = nAuthorization.AccessFuncs.UserIsAdminInCategory(schoolId, userId);
            foreach (EmergencyContact ec in ecList)
			{
				EmergencyContact tmpEc = CheckViewAccessSecurity(ec, userId, viewUserId, schoolId, fldAccess);
				
				if (tmpEc != null) { tmpList.Add(tmpEc); }
			}
			return tmpList;
		}

        /// <summary>
        /// Decides one contact from two rights. If neither phone nor email is visible, it returns
        /// null. If only email is visible, the phone number and type are cleared. If only phone is
        /// visible, the email is cleared. If both are visible, the contact is unchanged. A null
        /// access is built here with the same two loads as the list overload, so the method also
        /// works when called alone.
        /// </summary>
        private static EmergencyContact CheckViewAccessSecurity(EmergencyContact ecObj, int userId, int viewUserId, int schoolId, nAuthorization.FieldAccess access)
		{
			if (access == null) {
				access = new nAuthorization.FieldAccess();
				access.GetProfileFields(userId, viewUserId, schoolId);
				access.GetPublishFields(userId, viewUserId, schoolId);
			}

            if (!access.CheckViewAccess(nAuthorization.FieldAccess.FieldList.ec_phone, UsePublishFields, IsAdmin) &&
                !access.CheckViewAccess(nAuthorization.FieldAccess.FieldList.ec_email, UsePublishFields, IsAdmin))
			{
				ecObj = null;
			} else if (
				!access.CheckViewAccess(nAuthorization.FieldAccess.FieldList.ec_phone, UsePublishFields, IsAdmin) &&
				 access.CheckViewAccess(nAuthorization.FieldAccess.FieldList.ec_email, UsePublishFields, IsAdmin))
			{
				// Example: a viewer allowed ec_email but not ec_phone fails the first test and
				// matches this one, so the contact keeps Email while PhoneNumber and PhoneType
				// become null. The object is changed in place, so the same instance in the
				// caller's original list is blanked too.
				ecObj.PhoneNumber = null;
				ecObj.PhoneType = null;
			}
			else if (
				!access.CheckViewAccess(nAuthorization.FieldAccess.FieldList.ec_email, UsePublishFields, IsAdmin) &&
				access.CheckViewAccess(nAuthorization.FieldAccess.FieldList.ec_phone, UsePublishFields, IsAdmin)) {
				// Reached only when phone is visible and email is not; the phone fields stay as
				// loaded.
				ecObj.Email = null;
			}
			return ecObj;
		}
		#endregion
	}

	/// <summary>
	/// The write side for emergency contacts. Each save serializes the whole list into one XML
	/// string and passes it to the provider together with both user ids. These methods take
	/// (loggedInUserId, userId, schoolId), while the provider takes (userId, loggedInUserId, xml).
	/// </summary>
	public class EmergencyContactManager
	{
		public static void EmergencyContactPhoneSave(int loggedInUserId, int userId, int schoolId, List<EmergencyContact> contacts )
		{
			IDbDataProviderForEmergencyContact _providerEmergencyContact = (IDbDataProviderForEmergencyContact)DbProviderFactory.GetDbProvider(schoolId);
			_providerEmergencyContact.EmergencyContactPhoneSave(userId, loggedInUserId, GenerateEmergencyContactPhoneXml(contacts) );
		}

		public static void EmergencyContactEmailSave(int loggedInUserId, int userId, int schoolId, List<EmergencyContact> contacts)
		{
			IDbDataProviderForEmergencyContact _providerEmergencyContact = (IDbDataProviderForEmergencyContact)DbProviderFactory.GetDbProvider(schoolId);
			_providerEmergencyContact.EmergencyContactEmailSave(userId, loggedInUserId, GenerateEmergencyContactEmailXml(contacts));
		}

		/// <summary>
		/// Builds a Contact root with one self-closing Phone element per contact, every value an
		/// attribute. Numbers use the invariant culture, DeleteInd is written as True or False, and
		/// ContactCallDailerInd is written as its integer. Example: one contact with RelationshipId
		/// 2 and DeleteInd false gives &lt;Contact&gt;&lt;Phone rel_id="2" ... delete_ind="False"
		/// /&gt;&lt;/Contact&gt;, and an empty list gives &lt;Contact /&gt;.
		/// </summary>
		private static string GenerateEmergencyContactPhoneXml(List<EmergencyContact> contacts)
		{
			var sb = new System.Text.StringBuilder();
			var settings = new XmlWriterSettings();
			// With CheckCharacters set, the writer throws on characters not allowed in XML instead
			// of emitting them.
			settings.CheckCharacters = true;
			settings.CloseOutput = true;
			// With the declaration omitted, WriteStartDocument adds no <?xml ?> header, so the
			// string starts at <Contact.
			settings.OmitXmlDeclaration = true;
			using (var writer = XmlWriter.Create(sb, settings))
			{
				writer.WriteStartDocument();
				writer.WriteStartElement("Contact");
				foreach (var contact in contacts)
				{
					writer.WriteStartElement("Phone");
					writer.WriteAttributeString("rel_id", contact.RelationshipId.ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("rel_user_id", contact.RelationshipUserId.ToString(CultureInfo.InvariantCulture));
					// Relationship, FirstName, LastName, PhoneNumber and PhoneType are
					// dereferenced here, so each must be non-null or a NullReferenceException
					// stops the save.
					writer.WriteAttributeString("rel_description", contact.Relationship.ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("user_contact_id", contact.UserContactId.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("phone_index_id", contact.PhoneIndexId.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("phone_id", contact.PhoneId.ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("contact_id", contact.ContactId.ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("firstname", contact.FirstName.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("lastname", contact.LastName.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("phone_number", contact.PhoneNumber.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("phone_type", contact.PhoneType.ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("contact_phone_id", contact.ContactPhoneId.ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("sort_order", contact.SortOrder.ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("call_dialer_ind", ((int)contact.ContactCallDailerInd).ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("delete_ind", contact.DeleteInd.ToString(CultureInfo.InvariantCulture));
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
				writer.WriteEndDocument();
				writer.Close();
			}
			// The builder is read only after the using block has closed the writer, which flushes
			// its buffered output into sb.
			return sb.ToString();
		}

		/// <summary>
		/// Same layout as the phone XML but with Email elements: the phone index, phone id, number
		/// and type are left out, and email plus contact_email_id are written instead.
		/// </summary>
		private static string GenerateEmergencyContactEmailXml(List<EmergencyContact> contacts)
		{
			var sb = new System.Text.StringBuilder();
			var settings = new XmlWriterSettings();
			settings.CheckCharacters = true;
			settings.CloseOutput = true;
			settings.OmitXmlDeclaration = true;
			using (var writer = XmlWriter.Create(sb, settings))
			{
				writer.WriteStartDocument();
				writer.WriteStartElement("Contact");
				foreach (var contact in contacts)
				{
					writer.WriteStartElement("Email");
					writer.WriteAttributeString("rel_id", contact.RelationshipId.ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("rel_user_id", contact.RelationshipUserId.ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("rel_description", contact.Relationship.ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("user_contact_id", contact.UserContactId.ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("contact_id", contact.ContactId.ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("firstname", contact.FirstName.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("lastname", contact.LastName.ToString(CultureInfo.InvariantCulture));
                    // Email must be non-null here, as must the relationship and names above.
                    writer.WriteAttributeString("email", contact.Email.ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("contact_email_id", contact.ContactEmailId.ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("sort_order", contact.SortOrder.ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("call_dialer_ind", ((int)contact.ContactCallDailerInd).ToString(CultureInfo.InvariantCulture));
					writer.WriteAttributeString("delete_ind", contact.DeleteInd.ToString(CultureInfo.InvariantCulture));
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
				writer.WriteEndDocument();
				writer.Close();
			}
			return sb.ToString();
		}
	}

	public class EmcPhone
	{
		public int EcUserContactId { get; set; }
        public int PhoneIndexId { get; set; }
        public int EcContactPhoneId { get; set; }
		public bool DeleteInd { get; set; }
		public string PhoneNumber { get; set; }
		public int PhoneTypeId { get; set; }
		public string PhoneType { get; set; }
		public int PhoneSort { get; set; }
		public cEnum.CallDialerType PhoneCallDailerInd { get; set; }
	}

	public class EmcRelationship
	{
		public int RelationshipId { get; set; }
		public string Relationship { get; set; }
	}

	public class EmcExtPhoneType
	{
		public int PhoneTypeId { get; set; }
		public string PhoneType { get; set; }
	}
}
