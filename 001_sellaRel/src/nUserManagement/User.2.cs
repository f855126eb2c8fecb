/*
 * Defines the user business object: its persisted and serialized profile fields, static loaders
 * and searches that fill it from database readers, and save paths that validate it and write it
 * back. Reads go through a per-school data provider and are filled by cCBO. For ordinary users
 * they then pass through CheckViewAccessSecurity or the nested UserPrivacyFieldsEnforcer reader,
 * which blank fields the viewer may not see. Updates run CheckEditAccessSecurity first, which
 * nulls each field the editor may not change before UserUpdate writes the object. Two
 * thread-static flags, UsePublishFields and IsAdmin, are set by UserDetailsGet and by the edit and
 * photo paths, and are read by the view check on the same thread.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Text;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nDalInterfaces;
using clEnum;
using sellaRel.nAuthorization;
using sellaRel.nBlExceptions;
using sellaRel.nMedia;
using sellaRel.nP3Engine;
using sellaRel.nSecurity;
using sellaRel.nTools;

namespace sellaRel.nUserManagement
{
	/// <summary>
	/// KnownType lets DataContract serialization accept cStudentInfoBase and PhotoItem instances,
	/// the types carried by the StudentInfo and profile_photo members. The empty Namespace keeps
	/// serialized member names free of a contract namespace.
	/// </summary>
	[KnownType(typeof(cStudentInfoBase))]
	[DataContract(Namespace = "")]
	[KnownType(typeof(PhotoItem))]
	public class User : BaseObj, IUser
    {
        #region Class Variables

        // Database fields
        protected string _firstname;
        protected string _lastname;
		protected string _display_name;
		protected string _email;
        protected string _password;
        protected string _user_name;
        protected string _temp_password;
        protected string _host_id;
		protected string _greeting;
		protected string _maidenname;
		protected string _nickname;
		protected string _prefix;
		protected string _suffix;
		protected string _middlename;
		/// <summary>
		/// One nullable value backs two properties: email_bad, a "Yes"/"No" string view, and
		/// email_bad_bool. Both read and write this same field.
		/// </summary>
		protected bool? _email_bad;
		/// <summary>
		/// Not nullable, so an empty retire date is represented by cNull.NullDatetime, as the view
		/// and edit checks assign it.
		/// </summary>
		protected DateTime _retire_date;
		protected string _other_lastname;
		protected string _cc_email;
		/// <summary>
		/// Shared by cc_email_bad (string view) and cc_email_bad_bool, in the same way as
		/// _email_bad.
		/// </summary>
		protected bool? _cc_email_bad;
		protected int? _religion_type_id;
		protected string _affiliation;
        protected bool? _show_email;
        private string _boardingOrDay;
		private bool? _deceased;
        private DateTime _deceasedDate;
		private int? _ethnicityTypeId;
        private string _citizenship;
		private string _personalWeb;
        private string _livingStatus;
        protected string _gender;
        protected DateTime _dob;
        private string _note;
        private bool? _publishUserPage;
        private bool? _gradebook_default_ind;
        private int? _default_persona_id;

        // Foreign objects
        protected cStudentInfoBase _studentInfo;
        /// <summary>
        /// Filled by LoadUserProfilePhoto. The profile_photo getter stamps school details on it
        /// each time it is read.
        /// </summary>
        private PhotoItem _profile_photo;

		#region Db fields

		/// <summary>
		/// Mapped to the user_number and total_users columns. These are plain auto-properties and
		/// do not call MakeDirty.
		/// </summary>
		[DataMember][DALColumn("user_number")] public int RowNumber { get; set; }
		[DataMember][DALColumn("total_users")] public int RowTotal { get; set; }
		/// <summary>
		/// Has no field of its own: it stores into the base class's _internal_id. It is mapped to
		/// three column names, id, user_id and dd_id, with user_id marked Primary.Strong.
		/// </summary>
		[DataMember(Name = "UserId")] [DALColumn("id")][DALColumn("user_id", DALColumn.Primary.Strong)][DALColumn("dd_id")] 
		public int? user_id 
		{
			get { return _internal_id; }
			set { MakeDirty(); _internal_id = value; }
		}
		/// <summary>
		/// Mapped both to firstname and to dd_description, so either column name can populate it.
		/// </summary>
		[DataMember(Name = "FirstName")][DALColumn("firstname", DALColumn.Primary.Strong)][DALColumn("dd_description")]
		public string firstname { 
			get { return _firstname; } 
			set { MakeDirty(); _firstname = value; }
		}
		[DataMember(Name = "LastName")] 
		public string lastname { 
			get { return _lastname; } 
			set { MakeDirty(); _lastname = value; }
		}

		/// <summary>
		/// Delegates to StudentInfo instead of holding its own value.
		/// </summary>
		[Obsolete("Use StudentInfo.GradYear instead")]
		[WebApiNotExposed]
		public string grad_year
		{
			get
			{
				// Returns null when no student info is attached, instead of throwing.
				return _studentInfo != null? _studentInfo.GradYear : null;
			}

			set
			{
				MakeDirty();
				// Setting a grad year on a fresh User therefore also attaches a cStudentInfo,
				// which StudentDisplay then reads.
				if (_studentInfo == null)
				{
					_studentInfo = new cStudentInfo();
				}
				_studentInfo.GradYear = value;
			}
		}
		[DataMember(Name = "Email")] 
		public string email { 
			get { return _email; } 
			set { MakeDirty(); _email = value; }
		}
		/// <summary>
		/// Has no DataMember, so it is left out of the data contract, and WebApiNotExposed keeps it
		/// off the Web API as well.
		/// </summary>
		[WebApiNotExposed]
		public string password 
		{ 
			get { return _password; } 
			set { MakeDirty(); _password = value; }
		}
		[WebApiNotExposed]
        [DataMember(Name = "UserName"), DBColumn("user_name")]
		public string user_name { 
			get { return _user_name; } 
			// Trims non-empty names, so " jdoe " is stored as "jdoe". Null and the empty string
			// are stored unchanged. MakeDirty runs whatever the value is.
			set { MakeDirty(); if (!String.IsNullOrEmpty(value)) _user_name = value.Trim(); else _user_name = value; }
		}
		[WebApiNotExposed]
		public string temp_password { 
			get { return _temp_password; } 
			set { MakeDirty(); _temp_password = value; }
		}
		/// <summary>
		/// Mapped to both host_id and conversion_string. On edit only admins keep a value here.
		/// </summary>
		[DataMember(Name = "HostId")][DALColumn("host_id", DALColumn.Primary.Strong)][DALColumn("conversion_string", DALColumn.Primary.Strong)] 
		public string host_id { 
			get { return _host_id; } 
			set { MakeDirty(); _host_id = value; }
		}
		[DataMember(Name = "Greeting")] 
		public string greeting { 
			get { return _greeting; } 
			set { MakeDirty(); _greeting = value; }
		}
		[DataMember(Name = "MaidenName")] 
		public string maidenname { 
			get { return _maidenname; } 
			set { MakeDirty(); _maidenname = value; }
		}
		[DataMember(Name = "NickName")]
		public string nickname { 
			get { return _nickname; } 
			set { MakeDirty(); _nickname = value; }
		}
		[DataMember(Name = "Prefix")]
		public string prefix { 
			get { return _prefix; } 
			set { MakeDirty(); _prefix = value; }
		}
		[DataMember(Name = "Suffix")][DBColumn("suffix")] 
		public string suffix { 
			get { return _suffix; } 
			set { MakeDirty(); _suffix = value; }
		}
		[DataMember(Name = "MiddleName")] 
		public string middlename { 
			get { return _middlename; } 
			set { MakeDirty(); _middlename = value; }
		}
		/// <summary>
		/// A plain auto-property with no MakeDirty. UserDetailsGet, CheckViewAccessSecurity and
		/// CheckEditAccessSecurity each decide whether it survives.
		/// </summary>
		[DataMember(Name = "Ssn")]
		[WebApiNotExposed]
		public string ssn { get; set; }
		[WebApiNotExposed]
		[DALColumn("special_ssn_access")]
		public bool SpecialSSNAccess { get; set; }
		/// <summary>
		/// String view over _email_bad, sharing the email_bad column with email_bad_bool.
		/// </summary>
		[WebApiNotExposed, DBColumn("email_bad")]
		public string email_bad 
		{
			get 
			{
				// Null and false both read as "No". Only a stored true reads as "Yes".
				return _email_bad.HasValue && _email_bad.Value ? "Yes" : "No";
			}
			set 
			{ 
				// Only a case-insensitive "yes" gives true: "YES" becomes true, while "no", "" or
				// null become false, since String.Compare places null first and never returns 0
				// for it. Unlike email_bad_bool, this setter does not call MakeDirty.
				_email_bad = Convert.ToBoolean(0 == String.Compare(value, "yes", StringComparison.OrdinalIgnoreCase));}
		}
		/// <summary>
		/// The bool form of the same email_bad column, serialized as EmailIsBad.
		/// CheckEditAccessSecurity clears it for editors without admin or the student-account flag.
		/// </summary>
		[DataMember(Name = "EmailIsBad"), DBColumn("email_bad")]
		[WebApiNotExposed]
		public bool? email_bad_bool
		{
			get 
			{
				return _email_bad;
			}
			set 
			{
				MakeDirty();
				_email_bad = value;
			}
		}
		[WebApiNotExposed]
		[DBColumn("retire_date"), DataMember(Name = "RetireDate")]
		public DateTime retire_date 
		{
			get 
			{
				return _retire_date;
			}
			set 
			{
				MakeDirty();
				_retire_date = value;
			}
		}
		[DataMember(Name = "OtherLastName")][DBColumn("other_lastname")] 
		public string other_lastname 
		{
			get 
			{
				return _other_lastname;
			}
			set 
			{
				MakeDirty();
				_other_lastname = value;
			}
		}
		[DataMember(Name = "CcEmail")][DBColumn("cc_email")]
		[WebApiNotExposed]
		public string cc_email 
		{
			get 
			{
				return _cc_email;
			}
			set 
			{
				MakeDirty();
				_cc_email = value;
			}
		}
		/// <summary>
		/// Same conversion rules as email_bad, over _cc_email_bad. Its setter also skips MakeDirty.
		/// </summary>
		[WebApiNotExposed][DBColumn("cc_email_bad")]
		public string cc_email_bad
		{
			get 
			{
				return _cc_email_bad.HasValue && _cc_email_bad.Value ? "Yes" : "No";
			}
			set 
			{ 
				_cc_email_bad = Convert.ToBoolean(0 == String.Compare(value, "yes", StringComparison.OrdinalIgnoreCase));
			}
		}
		/// <summary>
		/// Nullable form of the cc_email_bad column, serialized as CcEmailIsBad.
		/// </summary>
		[WebApiNotExposed][DBColumn("cc_email_bad")][DataMember(Name = "CcEmailIsBad")]
		public bool? cc_email_bad_bool {
			get 
			{
				return _cc_email_bad;
			}
			set 
			{
                MakeDirty();
                _cc_email_bad = value;
			}
		}

		[WebApiNotExposed][DataMember(Name = "ReligionTypeId")][DBColumn("religion_type_id")] 
		public int? religion_type_id 
		{ 
			get { return _religion_type_id; } 
			set { MakeDirty(); _religion_type_id = value; }
		}
		[DataMember(Name = "Affiliation")] 
		public string affiliation { 
			get { return _affiliation; } 
			set { MakeDirty(); _affiliation = value; }
		}
		/// <summary>
		/// Computed on each read from name fields and the grad year. It is marked DBNotExposed, so
		/// it is not a stored column.
		/// </summary>
		[DataMember]
		[DBNotExposed]
		public string StudentDisplay
		{
			get
			{
				// Passes the student's grad year when StudentInfo is present and an empty string
				// otherwise. The formatting itself is done by UserUtility.UserNameDisplay.
				return this.StudentInfo != null 
					? UserUtility.UserNameDisplay(firstname, lastname, nickname, StudentInfo.GradYear) 
					: UserUtility.UserNameDisplay(firstname, lastname, nickname, "");
			}
			set 
			{ 
				// This property is get-only. It is declared as read-write only to please the Web API serializer in case it is needed.
			}
		}
		/// <summary>
		/// Mapped to the description column. Its setter does not call MakeDirty.
		/// </summary>
		[DataMember(Name = "DisplayName")][DALColumn("description")]
		public string display_name
		{
			get { return _display_name; }
			set { _display_name = value; }
		} 
		/// <summary>
		/// Has no DataMember and is marked not exposed to either the database or the Web API, so it
		/// lives only on the object.
		/// </summary>
		[WebApiNotExposed]
		[DBNotExposed]
		public bool? show_email 
		{
			get { return _show_email; }
			set { _show_email = value; }
		}
		/// <summary>
		/// Its setter replaces the whole sub-object without calling MakeDirty, unlike the grad_year
		/// setter.
		/// </summary>
		[DataMember]
		[DALSubInfo(typeof(cStudentInfoBase))]
		public cStudentInfoBase StudentInfo 
		{
			get { return _studentInfo; }
			set { _studentInfo = value; }
		}
        /// <summary>
        /// ThreadStatic gives each thread its own copy, starting false. A value set during one call
        /// stays on that thread until it is overwritten, so each path that reads these flags
        /// assigns them first.
        /// </summary>
        [ThreadStatic]
        private static bool _usePublishFields;
        [ThreadStatic]
        private static bool _isAdmin;
        /// <summary>
        /// Private wrappers over the thread-static fields. UserDetailsGet, CheckViewAccessSecurity,
        /// CheckEditAccessSecurity and UpdateUserPhoto assign or read them.
        /// </summary>
        private static bool UsePublishFields
        {
            get { return _usePublishFields; }
            set { _usePublishFields = value; }
        }
        private static bool IsAdmin
        {
            get { return _isAdmin; }
            set { _isAdmin = value; }
        }

		/// <summary>
		/// Serialized as EthnicityType, the name CheckEditAccessSecurity removes from FieldsToNull
		/// when it blanks this value.
		/// </summary>
		[DBColumn("ethnicity_type_id")][DataMember(Name = "EthnicityType")]
		public int? ethnicity_type_id
		{
			get { return _ethnicityTypeId; }
			set { MakeDirty(); _ethnicityTypeId = value; }
		}
		[DataMember(Name = "Citizenship")]
		public string citizenship 
		{
			get { return _citizenship; }
			set { MakeDirty(); _citizenship = value; }
		}
		[DataMember(Name = "PersonalWebsite")][DBColumn("personal_web")]
		public string personal_web 
		{
			get { return _personalWeb; }
			set { MakeDirty(); _personalWeb = value; }
		}
		[DataMember(Name="BoardingOrDay")][DBColumn("boarding_or_day")] 
		public string boarding_or_day 
		{
			get { return _boardingOrDay; }

			set { MakeDirty(); _boardingOrDay = value; }
		}
		/// <summary>
		/// CommonValidation turns a null value into false for new records.
		/// </summary>
		[DataMember(Name="IsDeceased"), DBColumn("deceased")] 
		public bool? deceased 
		{
			get { return _deceased; }
			set { MakeDirty(); _deceased = value; }
		}
		[DataMember(Name="DeceasedDate")][DBColumn("deceased_date")] 
		public DateTime deceased_date 
		{
			get { return _deceasedDate; }
			set { MakeDirty(); _deceasedDate = value; }
		}
		/// <summary>
		/// CommonValidation accepts only a fixed, case-sensitive set of values here.
		/// </summary>
		[DataMember(Name="LivingStatus"), DBColumn("living_status")] 
		public string living_status 
		{
			get { return _livingStatus; }
			set { MakeDirty(); _livingStatus = value; }
		}
		/// <summary>
		/// Like the other auto-properties in this region, is_abroad does not call MakeDirty when
		/// set.
		/// </summary>
		[DBColumn("is_abroad")]
        [DataMember(Name = "IsAbroad")]
		public bool? is_abroad { get; set; }
		[DataMember(Name = "ScreenName")][DBColumn("screen_name")]
		public string screen_name { get; set; }
        [DataMember(Name = "IMService")][DBColumn("im_service")]
		public string im_service { get; set; }
        [DataMember(Name = "IsLost"), DBColumn("lost")]
		public bool? lost { get; set; }
        /// <summary>
        /// CommonValidation normalizes any non-empty value to "M", "F" or an empty string.
        /// </summary>
        [DataMember(Name = "Gender")] 
        public string gender
        {
            get { return _gender; }
            set { MakeDirty(); _gender = value; }
        }
        [DataMember(Name = "BirthDate")][DBColumn("dob")] 
        public DateTime dob
        {
            get { return _dob; }
            set { MakeDirty(); _dob = value; }
        }
		[DataMember(Name = "PersonalBio")][DBColumn("personal_bio")] 
		public string personal_bio { get; set; }
        [DataMember(Name = "MiscBio")][DBColumn("bio")] 
		public string bio { get; set; }
        /// <summary>
        /// Admin-only on edit: CheckEditAccessSecurity nulls it for every non-admin.
        /// </summary>
        [DataMember(Name = "Note")] 
        public string Note
        {
            get { return _note; }
            set { MakeDirty(); _note = value; }
        }

		/// <summary>
		/// Marked DBNotExposed. manager_ind is also kept off the Web API and has no DataMember.
		/// </summary>
		[WebApiNotExposed][DBNotExposed]
		public bool? manager_ind { get; set; }
		[DataMember(Name = "ParentId")][DBNotExposed] 
		public int? parent_id { get; set; }
		[DataMember(Name = "PublishUserPage")]
		public bool? publish_user_page 
		{
			get { return _publishUserPage; }
			set { MakeDirty(); _publishUserPage = value; }
		}
        [DataMember(Name = "GradebookDefaultInd")]
        public bool? gradebook_default_ind
        {
            get { return _gradebook_default_ind; }
            set { MakeDirty(); _gradebook_default_ind = value; }
        }

        [DataMember(Name = "DefaultPersonaId")]
        public int? default_persona_id
        {
            get { return _default_persona_id; }
            set { MakeDirty(); _default_persona_id = value; }
        }

        /// <summary>
        /// custom_field1 through custom_field10 map sdf_varchar1..10 to CustomField1..10. Each has
        /// its own custom_N permission in both access checks.
        /// </summary>
        [DBColumn("sdf_varchar1")][DataMember(Name = "CustomField1")]
        public string custom_field1 { get; set; }
        [DataMember(Name = "CustomField2")]
		[DBColumn("sdf_varchar2")]
        public string custom_field2 { get; set; }
        [DBColumn("sdf_varchar3")][DataMember(Name = "CustomField3")]
        public string custom_field3 { get; set; }
        [DBColumn("sdf_varchar4")][DataMember(Name = "CustomField4")]
        public string custom_field4 { get; set; }
        [DBColumn("sdf_varchar5")][DataMember(Name = "CustomField5")]
        public string custom_field5 { get; set; }
        [DataMember(Name = "CustomField6")][DBColumn("sdf_varchar6")]
        public string custom_field6 { get; set; }
        [DBColumn("sdf_varchar7")][DataMember(Name = "CustomField7")]
        public string custom_field7 { get; set; }
        [DataMember(Name = "CustomField8")][DBColumn("sdf_varchar8")]
        public string custom_field8 { get; set; }
        [DBColumn("sdf_varchar9")][DataMember(Name = "CustomField9")]
        public string custom_field9 { get; set; }
        [DBColumn("sdf_varchar10")][DataMember(Name = "CustomField10")]
        public string custom_field10 { get; set; }
		#endregion

		/// <summary>
		/// Getter with a side effect: reading the photo updates it from this User.
		/// </summary>
		[DataMember(Name = "ProfilePhoto")]
        public PhotoItem profile_photo
        {
            get 
            {
                // Each read re-stamps SchoolUrl, school_id and FtpSubdir "user" from this User, so
                // a photo assigned through the setter picks up the current school values. A null
                // photo is returned as is.
                if (_profile_photo != null)
                {
                    _profile_photo.SchoolUrl = school_url; 
                    _profile_photo.school_id = school_id;
                    _profile_photo.FtpSubdir = "user";
                }
            	return _profile_photo;
            }
            set { _profile_photo = value; }
        }

		/// <summary>
		/// Sets the base flag _useFieldsToNull. CheckEditAccessSecurity later removes names from
		/// FieldsToNull for fields it blanks itself.
		/// </summary>
		public User()
        {
            _useFieldsToNull = true;
		}

        /// <summary>
        /// Chooses between a stored photo and an empty placeholder for a user not read from the
        /// database.
        /// </summary>
        private void LoadUserProfilePhoto(int loggedInUserId, int userId)
        {
            // _loadedFromDb comes from the base class. A User built in memory gets an empty
            // PhotoItem for its school, so code reading profile_photo afterwards finds an object.
            if (_loadedFromDb)
            {
                // Needs _school_id to hold a value, because .Value on an empty nullable throws
                // InvalidOperationException.
                _profile_photo = PhotoItem.PhotoItemGetByUser(_school_id.Value, loggedInUserId, userId);
            }
            else
            {
                _profile_photo = new PhotoItem { school_id = this.school_id, FtpSubdir = "user" };
            }
        }

        /// <summary>
        /// Read by the profile_photo getter and copied onto the photo's SchoolUrl.
        /// </summary>
        [WebApiNotExposed]
        public string school_url { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Convenience overload with no task list and no master user id. With masterUserId null,
        /// ssn ends up cleared on both permission paths.
        /// </summary>
        public static User UserDetailsGet(int schoolId, int loggedInUserId, int userId, cEnum.eTypeOfPermission ePermission)
        {
            return UserDetailsGet(schoolId, loggedInUserId, userId, ePermission, null, null);
        }

        /// <summary>
        /// Loads one user, applies permission-based field blanking and then loads the profile
        /// photo.
        /// </summary>
        public static User UserDetailsGet(int schoolId, int loggedInUserId, int userId, cEnum.eTypeOfPermission ePermission, List<Task> taskList, int? masterUserId)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "User.UserDetailsGet", cEnum.ActionType.View);
            // Zero and negative ids are rejected before any database call. The action has already
            // been logged at this point.
            if (userId < 1)
            {
                throw new cBLException("User ID must be not null and greater than zero.", ExceptionCode.InvalidInput);
            }
            IDataReader dr = ((IDbDataProviderForUser) DbProviderFactory.GetDbProvider(schoolId)).UserDetail(userId, cNull.NullString, loggedInUserId);
            // Ordinary-user permission turns on publish-field filtering and clears IsAdmin. Any
            // other permission value is treated as admin. Both flags must be set before
            // CheckViewAccessSecurity, which reads them.
            if (ePermission == cEnum.eTypeOfPermission.user)
            {
                UsePublishFields = true;
                IsAdmin = false; // by design
            }
            else
            {
                UsePublishFields = false;
                IsAdmin = true; // by design
            }
            // The null checks below cover the case where FillType produces no user.
            User u = cCBO.FillType<User>(dr);
            // Field-level blanking runs only on the user-permission path. The admin path keeps
            // every field except ssn.
            if (UsePublishFields && u != null)
            {
                u = CheckViewAccessSecurity(u, loggedInUserId, userId, schoolId, taskList, masterUserId);
            }
            if (u != null)
            {
                u.school_id = schoolId;
                // On the admin path ssn is cleared unconditionally. On the user path
                // CheckViewAccessSecurity has already decided whether to keep it.
                if (!UsePublishFields)
                {
                    u.ssn = null;
                }
                // school_id is assigned first because LoadUserProfilePhoto reads it to fetch or
                // build the photo.
                u.LoadReferencedProperties2(loggedInUserId, userId);
            }
            return u;
        }
		/// <summary>
		/// Uses the same id check and fill as UserDetailsGet but reads from WhUserDetail. It
		/// applies no permission filtering and loads no photo; only school_id is set on the result.
		/// </summary>
		public static User WhUserDetailsGet(int schoolId, int loggedInUserId, int userId)
		{
			quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "User.WhUserDetailsGet", cEnum.ActionType.View);
			if (userId < 1)
			{
				throw new cBLException("User ID must be not null and greater than zero.", ExceptionCode.InvalidInput);
			}
			IDataReader dr = ((IDbDataProviderForUser) DbProviderFactory.GetDbProvider(schoolId)).WhUserDetail(userId);
			User u = cCBO.FillType<User>(dr);
			if (u != null)
			{
				u.school_id = schoolId;
			}
			return u;
		}
		/// <summary>
		/// Unlike the other loaders it neither logs nor validates userId, and it does not assign
		/// school_id on the returned object.
		/// </summary>
		public static User UserInternetGet(int schoolId, int userId)
		{
			IDataReader dr = ((IDbDataProviderForUser) DbProviderFactory.GetDbProvider(schoolId)).UserInternetGet(schoolId, userId);
			return cCBO.FillType<User>(dr);
		}

        /// <summary>
        /// Needs school_id to have a value; otherwise .Value throws before the provider is reached.
        /// </summary>
        public void UserEmailSave()
        {
            ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(school_id.Value)).UserEmailUpdate(this);
        }

		/// <summary>
		/// Logs with user id 0 and returns null when no user row is filled.
		/// </summary>
		public static String User_NameGet(int schoolId, int userId)
		{
			quateBex.cLogger.LogBLAction(schoolId, 0, "User.User_NameGet", cEnum.ActionType.View);
			IDataReader dr = ((IDbDataProviderForUser) DbProviderFactory.GetDbProvider(schoolId)).UserDetail(userId, cNull.NullString);
			User user_Obj = cCBO.FillType<User>(dr);
			if (user_Obj != null)
			{
				return user_Obj.user_name;
			}
			return null;
		}
		/// <summary>
		/// Same lookup as User_NameGet, returning host_id instead. It also returns null when
		/// nothing is found.
		/// </summary>
		public static String User_HostIdGet(int schoolId, int userId)
		{
			quateBex.cLogger.LogBLAction(schoolId, 0, "User.User_HostIdGet", cEnum.ActionType.View);
			IDataReader dr = ((IDbDataProviderForUser) DbProviderFactory.GetDbProvider(schoolId)).UserDetail(userId, cNull.NullString);
			User user_Obj = cCBO.FillType<User>(dr);
			if (user_Obj != null)
			{
				return user_Obj.host_id;
			}
			return null;
		}

        /// <summary>
        /// Processes the given user name into a user's record. 
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="userName"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns>List with zero or one entries. It returns a list just to avoid the need for a list of lists when Siebel calls it as row-based web service.</returns>
        [WebApiNotExposed]
        public static List<T> User_IdGet<T>(int schoolId, int loggedInUserId, string userName) where T : User, new()
        {
            // The lookup is done by Authentication.AuthenticateUserNameOnly. A null result yields
            // an empty list rather than an exception.
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "User.User_IdGet", cEnum.ActionType.View);
            var authUser = Authentication.AuthenticateUserNameOnly(schoolId, loggedInUserId, userName);
            
            // The new T is built through the setters, so user_name is trimmed: " jdoe " comes back
            // as "jdoe", even though the lookup used the untrimmed text.
            var retVal =
                authUser != null 
                    ? new List<T>
                    {
                        new T 
                        { 
                            user_id = authUser.user_id,
                            user_name = userName
                        }
                    }
                    : new List<T>();

            return retVal;
        }

        /// <summary>
        /// Process the given search parameters to return a list of users.
        /// </summary>
        /// <param name="searchField">Name of Field to search on.
        ///		Valid search values
        ///		1. firstname
        ///		2. lastname
        ///		3. maidenname
        ///		4. grad year
        ///		5. email
        ///		6. business (search all fields).
        /// </param>
        /// <param name="searchValue">Value to search for.</param>
        /// <param name="roleId">Role of users to find.</param>
        /// <param name="excludeUserId">User to exclude from list (typically the users own).</param>
        /// <returns>List of objects.</returns>
        public static List<User> UserSearch(int schoolId,  string searchField, string searchValue, string roleId, int excludeUserId)
        {
            // Matching is exact and case-sensitive through Array.IndexOf: "grad_year" with the
            // underscore is accepted, while "Email" or "grad year" are not.
            var validSearchFields = 
                new[] 
                {
                    "firstname",
                    "lastname",
                    "maidenname",
                    "grad_year",
                    "email",
                    "business",
                };

            if (Array.IndexOf(validSearchFields, searchField) < 0)
            {
                throw new cBLException(searchField + " is not a valid field to search on.");
            }


            // With no role given, the school's roles are scanned for base_role_id 1 flagged as a
            // base role. The loop does not stop at a match, so if several qualify the last one
            // wins.
            if (string.IsNullOrEmpty(roleId))
            {
                List<Role> roleList = Role.RoleGet(schoolId);
                foreach (Role lRole in roleList)
                {
                    if (lRole.base_role_id == 1 && lRole.base_role_ind)
                    {
                        roleId = lRole.role_id.ToString();
                    }
                }
                // Throws when the scan finds no such role either.
                if (string.IsNullOrEmpty(roleId))
                {
                    throw new cBLException("No valid role was provided.");
                }
            }

            // Rows are filled without privacy filtering or de-duplication.
            List<User> retVal = cCBO.FillList<User>(((IDbDataProviderForUser) DbProviderFactory.GetDbProvider(schoolId)).UserSearch(searchField, searchValue, roleId, excludeUserId));

            return retVal;
        }

        public static ResultList<T> User_List<T>(int schoolId, int loggedInUserId, string lastName, string firstName, string middlename, string email, string maidenname, string nickname, string gradYear, ResultPager pager) where T : User
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "User.User_List", cEnum.ActionType.View);
            // The call is rejected only when all seven criteria are null or empty. A single
            // non-empty one, even gradYear alone, is enough.
            if (string.IsNullOrEmpty(lastName) && string.IsNullOrEmpty(firstName)  && string.IsNullOrEmpty(middlename) && string.IsNullOrEmpty(email) && string.IsNullOrEmpty(maidenname) && string.IsNullOrEmpty(nickname) && string.IsNullOrEmpty(gradYear))
            {
                throw new cBLException("Must supply at least one valid search criteria.", ExceptionCode.MissingValue);
            }
			// Default pager: page size 50 and page index 1, in the argument order that
			// GetNextPager also uses.
			if (pager == null)
			{
				pager = new ResultPager(50, 1, 1);
			}
            // Each criterion passes through a StringUtility validator before it reaches the query:
            // name rules for names, email rules for email and numeric rules for gradYear.
            StringUtility.ValidateNameChars(lastName);
            StringUtility.ValidateNameChars(firstName);
            StringUtility.ValidateNameChars(middlename);
			StringUtility.ValidateEmailChars(email);
            StringUtility.ValidateNameChars(maidenname);
			StringUtility.ValidateNameChars(nickname);
			StringUtility.ValidateNumericChars(gradYear);
            IDataReader dr = ((IDbDataProviderForUser) DbProviderFactory.GetDbProvider(schoolId)).UserGet(lastName, firstName, middlename, email, maidenname, nickname, gradYear, cNull.NullDate, pager.PageIndex, pager.PageSize);
            // This method always wraps the reader in UserPrivacyFieldsEnforcer, whatever the
            // caller's permission, so per-row privacy columns hide fields while FillPagedList
            // reads.
            UserPrivacyFieldsEnforcer dr2 = new UserPrivacyFieldsEnforcer(dr, schoolId);
            ResultList<T> retVal = cCBO.FillPagedList<T>(dr2);
            return retVal;
        }

		/// <summary>
		/// Post-processing hook for User_Directory. It receives the filled list and returns the
		/// list to hand back to the caller.
		/// </summary>
		public delegate cList<T> ProcessUserList<T>(cList<T> userList) where T : User;
        public static cList<T> User_Directory<T>(int schoolId, int loggedInUserId, List<int> roleIdList, string lastName, string firstName, string email, string maidenname, string gradYear, string endGradYear, ProcessUserList<T> pProcessUserListMethod, bool usePublish, cEnum.eTypeOfPermission ePermission, int? start, int? end) where T : User
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "User.User_Directory", cEnum.ActionType.View);
            int startInt;
            int endInt;
            // The caller's window is used only when both start and end are positive. Otherwise
            // rows 1 to 200 are requested.
            if (start.HasValue && start.Value > 0 && end.HasValue && end.Value > 0)
            {
                // end must exceed start, so start 5 with end 5 is rejected.
                if (end.Value <= start.Value)
                {
                    throw new cBLException("End must be greater than start.", ExceptionCode.InvalidOperation);
                }
                // Span limit: start 1 with end 201 (difference 200) is allowed, while start 1 with
                // end 202 (difference 201) throws.
                if ((end - start) > 200)
                {
                    throw new cBLException("You can only get 200 users per call.", ExceptionCode.InvalidOperation);
                }
                startInt = start.Value;
                endInt = end.Value;
            }
            else
            {
                startInt = 1;
                endInt = 200;
            }
            
            // Builds the list with a leading comma and then drops it: roles [3, 7, 12] give
            // ",3,7,12" and then "3,7,12". An empty list leaves "".
            StringBuilder stringBld = new StringBuilder();
            foreach (var roleId in roleIdList)
            {
                stringBld.Append(",");
                stringBld.Append(roleId.ToString());
            }

            var roleIdListString = stringBld.ToString();
            if (roleIdListString.Length > 0)
            {
                roleIdListString = roleIdListString.Substring(1);
            }
            StringUtility.ValidateNameChars(lastName);
			StringUtility.ValidateNameChars(firstName);
			StringUtility.ValidateEmailChars(email);
			StringUtility.ValidateNameChars(maidenname);
			StringUtility.ValidateNumericChars(gradYear);
            IDataReader dr = ((IDbDataProviderForUser) DbProviderFactory.GetDbProvider(schoolId)).UserGetDirectory(loggedInUserId, roleIdListString, lastName, firstName, email, maidenname, gradYear, endGradYear, startInt, endInt, usePublish);
            cList<T> retVal;
            // Only user-permission callers get the privacy-enforcing reader. Other permissions
            // read raw rows.
            if (ePermission == cEnum.eTypeOfPermission.user)
            {
                UserPrivacyFieldsEnforcer dr2 = new UserPrivacyFieldsEnforcer(dr, schoolId);
                retVal = cCBO.FillList<T>(dr2);
            }
            else
            {
                retVal = cCBO.FillList<T>(dr);
            }
			// Without a caller hook, GetUniqueUserList runs, so duplicates are collapsed by
			// default. A supplied hook replaces it entirely and has to do any de-duplication
			// itself.
			if (pProcessUserListMethod == null)
			{
				ProcessUserList<T> processUserList = GetUniqueUserList; // Initialize with default list so that we always get only unique users.
				retVal = processUserList(retVal);
			}
			else
			{
				retVal = pProcessUserListMethod(retVal);
			}
            return retVal;
        }

		/// <summary>
		/// Drops a user only when it repeats the id of the row just before it, so duplicates must
		/// arrive next to each other: ids 5, 5, 7, 5 give 5, 7, 5. Rows with a null id are always
		/// kept and reset the comparison, so 5, null, 5 keeps all three.
		/// </summary>
		public static cList<T> GetUniqueUserList<T>(cList<T> userList) where T : User
		{
			// Remove duplicate users.
			int lastUserId = -1;
			var uniqueUserList = new cList<T>();
			foreach (T userObj in userList)
			{
				if (userObj.user_id != null)
				{
					if (lastUserId != userObj.user_id.Value)
					{
						uniqueUserList.Add(userObj);
					}
					lastUserId = userObj.user_id.Value;
				}
				else
				{
					uniqueUserList.Add(userObj);
					lastUserId = -1; // null is never to be trusted
				}
			}
			return uniqueUserList;
		}

		/// <summary>
		/// Plain fill of the provider's rows, with no logging, access check or privacy filtering.
		/// </summary>
		public static List<User> UserGroupChildrenGet(int schoolId, int userId, string schoolYearLabel, bool currentEnrollment)
		{
			IDataReader dr = ((IDbDataProviderForUser) DbProviderFactory.GetDbProvider(schoolId)).UserGroupChildrenGet(userId, schoolYearLabel, currentEnrollment);
			return cCBO.FillList<User>(dr);
		}
		/// <summary>
		/// Returns null, not an empty list, when the caller is not an admin in category, so callers
		/// must check for null.
		/// </summary>
		public static List<User> UserGetAllForRelationShipAdd(int schoolId, int loggedInUserId, string SearchValue, int SearchType)
		{
            List<User> retVal = null;
            if (AccessFuncs.UserIsAdminInCategory(schoolId, loggedInUserId))
            {
                retVal =
                    cCBO.FillList<User>(
						((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId)).UserGetAllForRelationShipAdd(
							loggedInUserId, SearchValue, SearchType));
            }

		    return retVal;
		}

        /// <summary>
        /// Called here only from NewRecordValidation, so updates skip these rules. Besides throwing
        /// on bad input, it rewrites values in place: a null deceased or publish_user_page becomes
        /// false, and gender is normalized.
        /// </summary>
        protected void CommonValidation()
        {
            if (String.IsNullOrEmpty(firstname))
			{
				throw new cBLException("Firstname is required.", ExceptionCode.MissingValue);
			}
			if (String.IsNullOrEmpty(lastname))
			{
				throw new cBLException("Lastname is required.", ExceptionCode.MissingValue);
			}
			// Matching is case-sensitive: "Married" passes and "married" throws. Null and empty
			// are allowed.
			switch (living_status)
			{
				case null:
				case "":
				case "Single":
				case "Married":
				case "Separated":
				case "Divorced":
				case "Widowed":
				case "Partner":
					break;
				default:
					throw new cBLException("Invalid value (\"" + living_status + "\") for living_status.  Valid values are \"Single\", \"Married\", \"Separated\", \"Divorced\", \"Widowed\", \"Partner\"", ExceptionCode.InvalidInput);
			}
            if (!deceased.HasValue)
            {
                deceased = false;
            }
			if (!publish_user_page.HasValue)
			{
				publish_user_page = false;
			}
			switch (cc_email_bad)
			{
			  case "Yes":
			  case "No":
				break;
			  default:
				cc_email_bad = "No";
				break;
			}
			switch (email_bad)
			{
				case "Yes":
				case "No":
					break;
				default:
					email_bad = "No";
					break;
			}
			// Accepts only uppercase "B" or "D", or null or empty. A lowercase "b" throws.
			switch (boarding_or_day)
			{
				case null:
				case "":
				case "B":
				case "D":
					break;
				default:
					throw new cBLException("Invalid value (\"" + boarding_or_day + "\") for boarding_or_day.  Valid values are \"D\", \"B\"", ExceptionCode.InvalidInput);
			}
			// Gender is reduced to its first letter: "male" becomes "M", "Female" becomes "F", and
			// any other non-empty value such as "x" becomes the empty string. Null and empty are
			// left alone.
			if (!String.IsNullOrEmpty(gender))
			{
			    if (gender.StartsWith("m", StringComparison.OrdinalIgnoreCase))
				{
                    gender = "M";
                }
                else if (gender.StartsWith("f", StringComparison.OrdinalIgnoreCase))
                {
                    gender = "F";
                }
                else
                {
                    gender = String.Empty;
                }
			}
        }

        /// <summary>
        /// The update path requires a positive user_id and then checks email format. It does not
        /// run CommonValidation.
        /// </summary>
        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            if (!user_id.HasValue || user_id.Value < 1)
			{
				throw new cBLException("User ID must be not null and greater than zero.", ExceptionCode.InvalidInput);
			}
			CheckEmailFormat();
        }

        /// <summary>
        /// A new record must not carry a positive id; null, zero or a negative id pass.
        /// CheckEmailFormat runs before CommonValidation.
        /// </summary>
        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            if (user_id.HasValue && user_id.Value > 0)
			{
				throw new cBLException("UserID should not be set.", ExceptionCode.InvalidOperation);
			}
			CheckEmailFormat();
			CommonValidation();
        }

		/// <summary>
		/// Acts only when email is non-null, and then tests cc_email too. It only ever sets a flag
		/// to "Yes", so a clean address never clears an existing bad flag. The string setters used
		/// here do not call MakeDirty.
		/// </summary>
		protected void CheckEmailFormat()
		{
			if (email != null)
			{
				if (StringUtility.InvalidEmailChars(email) == "Yes")
				{
					email_bad = "Yes";
				}
				// cc_email is tested whenever email is non-null, whatever cc_email holds. The flag
				// changes only when InvalidEmailChars returns "Yes".
				if (StringUtility.InvalidEmailChars(cc_email) == "Yes")
				{
					cc_email_bad = "Yes";
				}
			}
		}
		/// <summary>
		/// Creates a user and its relationship to relId in one provider call. If a temporary
		/// password was given, it then stores it through UserPasswordSet under the new id and
		/// returns that id.
		/// </summary>
		public static int CreateUserAndRelationship(int schoolId, String firstName, String lastName, String userName, 
					String middleName, String prefix, String suffix, String maidenName, String nickName,
					String email, String tempPassword, int relId, int listAsParent, int parentalAccess, 
					int loggedInUserId, int userId, int? relationshipTypeId)
		{
			// Requires a first name, a last name and a positive relId. The other strings may be
			// null.
			if (String.IsNullOrEmpty(firstName) || String.IsNullOrEmpty(lastName) || relId <= 0)
			{
				throw new cBLException("Firstname, Lastname and RelId are required.", ExceptionCode.InvalidOperation);
			}
			int retVal;
			try
			{
                retVal = ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId)).CreateUserAndRelationship(firstName, lastName, userName,
                               middleName, prefix, suffix, maidenName, nickName, email, tempPassword, relId,
                               listAsParent, parentalAccess, loggedInUserId, userId, relationshipTypeId);
			}
			catch (Exception ex)
			{
				// Provider errors whose message mentions "User Name" become a uniqueness error.
				// All others are rethrown with throw;, which keeps the original stack trace.
				if (ex.Message.Contains("User Name"))
				{
					throw new cBLException("User Name must be unique.", ExceptionCode.InvalidOperation);
				}
				throw;
			}
			// Runs only after the create succeeded, using retVal, the id the provider returned, as
			// the user whose password is set.
			if (!String.IsNullOrEmpty(tempPassword))
			{
				sellaRel.nSecurity.UserPassword.UserPasswordSet(schoolId, retVal, UserPassword.PasswordTypeEnum.Temp, tempPassword, userId);
			}
			return retVal;
		}

		/// <summary>
		/// Needs school_id. The returned id is stored through the user_id setter, which calls
		/// MakeDirty, and is then returned.
		/// </summary>
		protected override int CreateObject(int loggedInUserId)
        {
            quateBex.cLogger.LogBLAction(school_id.Value, loggedInUserId, "User.CreateObject", cEnum.ActionType.Add);
			try
			{
                user_id = ((IDbDataProviderForUser) DbProviderFactory.GetDbProvider(school_id.Value)).UserInsert(loggedInUserId, this);
			}
			catch (Exception ex)
			{
				// Same message-based mapping of duplicate user names as in
				// CreateUserAndRelationship. Other errors propagate unchanged.
				if (ex.Message.Contains("User Name"))
				{
					throw new cBLException("User Name must be unique.", ExceptionCode.InvalidOperation);
				}
				throw;
			}
            return user_id.Value;
        }
		/// <summary>
		/// Logs and then deletes through the provider, with no access check of its own in this
		/// class.
		/// </summary>
		public static void UserDelete(int schoolId, int loggedInUserId, int userId)
		{
			quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "User.DeleteObject", cEnum.ActionType.Add);

            ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId)).UserDelete(loggedInUserId, userId);
		}

		/// <summary>
		/// Routes to the two-argument overload with no property list.
		/// </summary>
		protected override int UpdateObject(int loggedInUserId)
		{
			return UpdateObject(loggedInUserId, null);
		}
		protected override int UpdateObject(int loggedInUserId, string[] propertiesToUpdate)
		{
			quateBex.cLogger.LogBLAction(school_id.Value, loggedInUserId, "User.UpdateObject", cEnum.ActionType.Add);
			// CheckEditAccessSecurity runs before UserUpdate, so fields the editor may not change
			// are already blanked on this object when it is written. Both school_id and user_id
			// must have values.
			CheckEditAccessSecurity(loggedInUserId, user_id.Value, school_id.Value);
            ((IDbDataProviderForUser) DbProviderFactory.GetDbProvider(school_id.Value)).UserUpdate(loggedInUserId, this);
			return user_id.Value;
		}

        /// <summary>
        /// Checks photo permission, stages the image files, saves photo metadata and moves the
        /// files to their final place.
        /// </summary>
        public int UpdateUserPhoto(int loggedInUserId, int? currentTaskId = null)
        {
            var photoTaskIds = new List<int?> { 53116 };
            // The check is skipped for logged-in user 100045 or when currentTaskId is in
            // photoTaskIds. A null currentTaskId is not in the list, so the check runs.
            if (loggedInUserId != 100045 && !photoTaskIds.Contains(currentTaskId))
            {
                FieldAccess fa = new FieldAccess();
                fa.GetProfileFields(loggedInUserId, user_id.Value, school_id.Value);
                // Overwrites the thread-static IsAdmin as a side effect. The editor must be admin
                // in category or hold user_photo profile field access.
                IsAdmin = AccessFuncs.UserIsAdminInCategory(school_id.Value, loggedInUserId);
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.user_photo))
                {
                    throw new cBLException("User photo not editable.", ExceptionCode.MissingPermissions);
                }
            }

            // profile_photo must be non-null here. Its getter stamps the school details, and its
            // large_filename feeds ManageTempFiles.
            var photoList = new List<PhotoItem> { profile_photo };
            var fileUtil = new FileUtility(school_id.Value, user_id.Value, photoList);
            // Order matters: temp files are processed, then image properties are updated, then the
            // XML built by fileUtil is saved. Files are moved only after the database returns the
            // saved photo rows.
            fileUtil.ManageTempFiles(true, false, profile_photo.large_filename, 72, 96);
            fileUtil.UpdateImageProperties();

            var outPhotos = ((IDbDataProviderForUser) DbProviderFactory.GetDbProvider(school_id.Value))
                .UserPhotoSave(school_id.Value, user_id.Value, fileUtil.BuildFileXml());

            cList<PhotoItem> outPhotosList = cCBO.FillList<PhotoItem>(outPhotos);
            // Copy Temp files to their permanent locations.
            fileUtil.ManagePhotoFiles(outPhotosList, "user");

            // Returns the photo_id held by this object's profile_photo after the save.
            return profile_photo.photo_id;
        }

        /// <summary>
        /// Thin wrapper that records a view through the provider and returns the provider's result.
        /// </summary>
        public static int UserViewedSave(int schoolId, int viewerId, int pk, int? viewType, int? pfTaskId, int? pfRoleGroupId)
        {
            var iDbDataProviderForUser = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId);
            var retVal = iDbDataProviderForUser.UserViewedSave(schoolId, viewerId, pk, viewType, pfTaskId, pfRoleGroupId);
            return retVal;
        }

        /// <summary>
        /// Thin wrapper: the provider does all group maintenance for the user.
        /// </summary>
        public static void UserMaintainGroups(int schoolId, int userId)
        {
            var iDbDataProviderForUser = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId);
            iDbDataProviderForUser.UserMaintainGroups(schoolId, userId);
        }
        /// <summary>
        /// Passes a nullable persona id straight through, so null reaches the provider as is.
        /// </summary>
        public static void SaveDefaultPersonaId(int schoolId, int userId, int? newPersonaId)
        {
            var iDbDataProviderForUser = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId);
            iDbDataProviderForUser.SaveDefaultPersonaId(schoolId, userId, newPersonaId);
        }

        /// <summary>
        /// Builds employment XML from the lists and dates and hands it to the provider in one call.
        /// </summary>
        public static void EnrollTeacherInSchoolYear(int schoolId, int loggedInUserId, int userId, List<int> levelList, DateTime dateAppointed, DateTime previousDateAppointed, List<int> deptList, List<int> gradeList, List<int> roleList)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "User.EnrollTeacherInSchoolYear", cEnum.ActionType.Add);
            // levelList is required only when previousDateAppointed is DateTime.MinValue.
            // Otherwise it may be null or empty and goes to GenerateEmploymentXML as is.
            if (previousDateAppointed == DateTime.MinValue)
            {
                if (levelList == null)
                {
                    throw new cBLException("levelList is required. (null)");
                }
                if (levelList.Count <= 0)
                {
                    throw new cBLException("levelList is required to have at least one entity.");
                }
            }
            var employmentInfoXml = EmploymentInfo.GenerateEmploymentXML(levelList, dateAppointed, previousDateAppointed, deptList, gradeList, roleList);
            var dbDataProvider = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId);
			dbDataProvider.EnrollTeacherInSchoolYear(schoolId, userId, employmentInfoXml, loggedInUserId);
        }

        /// <summary>
        /// Public entry for loading related objects after a fill. It loads only the profile photo.
        /// </summary>
        public void LoadReferencedProperties2(int loggedInUserId, int userId)
        {
            LoadUserProfilePhoto(loggedInUserId, userId);
        }

        /// <summary>
        /// Uses StudentDisplay, so the grad year appears only when StudentInfo is set.
        /// </summary>
        public override string RepoBrowserDisplay()
		{
			return StudentDisplay;
		}
		/// <summary>
		/// Appends the email after a space, or " (no email address)" when email is null or empty.
		/// </summary>
		public override string RepoBrowserTooltip()
		{
			if (String.IsNullOrEmpty(email))
			{
				return RepoBrowserDisplay() + " (no email address)";
			}
			else
			{
				return RepoBrowserDisplay() + " " + email;
			}
		}

		/// <summary>
		/// Keeps page size and index and sets the third argument to 1 + totalCount / PageSize using
		/// integer division: 120 rows at 50 per page give 1 + 2 = 3, and 100 rows also give 3. A
		/// PageSize of 0 throws DivideByZeroException.
		/// </summary>
		private static ResultPager GetNextPager(ResultPager pager, int totalCount)
		{
			return new ResultPager(pager.PageSize, pager.PageIndex, (1 + (totalCount / pager.PageSize)));
		}

        /// <summary>
        /// userId is the viewer and viewUserId the user being viewed; UserDetailsGet passes
        /// loggedInUserId and then userId. Each guarded field on userObj is blanked when
        /// FieldAccess.CheckViewAccess denies it under the current UsePublishFields and IsAdmin,
        /// and the same object is returned.
        /// </summary>
        private static User CheckViewAccessSecurity(User userObj, int userId, int viewUserId, int schoolId, List<Task> taskList, int? masterUserId)
        {
            bool studentAccountAdminInd = false;

            FieldAccess fa = new FieldAccess();
            fa.GetProfileFields(userId, viewUserId, schoolId); // works whether they can edit or not
            fa.GetPublishFields(userId, viewUserId, schoolId); // works whether they can edit or not
            // IsAdmin is recomputed for the viewer and written to the thread-static flag,
            // replacing the value UserDetailsGet set.
            IsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, userId);

            // The student-account flag is set only when a task list is supplied, the viewer has a
            // role with base_role_id 31 or 10147, and some task has id 2302 or 52787. It exempts
            // greeting, email, cc_email, personal_web, screen_name and im_service from blanking.
            if (taskList != null)
            {
                var roleList = Role.RoleListGetByUserId(schoolId, userId);
                var isParentCenterUser = roleList.Find(r => r.base_role_id == 31);
                var isAdHocRelUser = roleList.Find(r => r.base_role_id == 10147);
                if (isParentCenterUser != null || isAdHocRelUser != null)
                {
                    foreach (Task t in taskList)
                    {
                        if (t.TaskId == 2302 || t.TaskId == 52787)
                        {
                            studentAccountAdminInd = true;
                        }
                    }
                }
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.prefix, UsePublishFields, IsAdmin))
            {
                userObj.prefix = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.suffix, UsePublishFields, IsAdmin))
            {
                userObj.suffix = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.maidenname, UsePublishFields, IsAdmin))
            {
                userObj.maidenname = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.nickname, UsePublishFields, IsAdmin))
            {
                userObj.nickname = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.middlename, UsePublishFields, IsAdmin))
            {
                userObj.middlename = null;
            }
			// Don't let them see SSN normally except there is a special user that can.
			if (IsAdmin && userObj.SpecialSSNAccess && masterUserId == userId || masterUserId == viewUserId && fa.hasProfileFieldAccess(FieldAccess.FieldList.ssn)) 
			{
				// Do nothing
			}
			else
			{
				userObj.ssn = null;
			}
            if (!fa.CheckViewAccess(FieldAccess.FieldList.dob, UsePublishFields, IsAdmin))
            {
                // DateTime is not nullable, so hidden dates are set to cNull.NullDatetime instead
                // of null.
                userObj.dob = cNull.NullDatetime;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.gender, UsePublishFields, IsAdmin))
            {
                userObj.gender = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.boarding_or_day, UsePublishFields, IsAdmin))
            {
                userObj.boarding_or_day = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.living_status, UsePublishFields, IsAdmin))
            {
                userObj.living_status = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.is_abroad, UsePublishFields, IsAdmin))
            {
                userObj.is_abroad = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.retire_date, UsePublishFields, IsAdmin))
            {
                userObj.retire_date = cNull.NullDatetime;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.citizenship, UsePublishFields, IsAdmin))
            {
                userObj.citizenship = null;
            }
			if (!fa.CheckViewAccess(FieldAccess.FieldList.personal_bio, UsePublishFields, IsAdmin))
			{
				userObj.personal_bio = null;
			}
			if (!fa.CheckViewAccess(FieldAccess.FieldList.religion, UsePublishFields, IsAdmin))
			{
				userObj.religion_type_id = null;
			}
			if (!fa.CheckViewAccess(FieldAccess.FieldList.affiliation, UsePublishFields, IsAdmin))
			{
				userObj.affiliation = null;
			}
			if (!fa.CheckViewAccess(FieldAccess.FieldList.ethnicity, UsePublishFields, IsAdmin))
			{
				userObj.ethnicity_type_id = null;
			}
			// From here through im_service, the student-account flag keeps the value even when
			// CheckViewAccess denies it.
			if (!fa.CheckViewAccess(FieldAccess.FieldList.greeting, UsePublishFields, IsAdmin) && !studentAccountAdminInd)
            {
				userObj.greeting = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.email, UsePublishFields, IsAdmin) && !studentAccountAdminInd)
            {
                userObj.email = null;
            }
			if (!fa.CheckViewAccess(FieldAccess.FieldList.bcc_email, UsePublishFields, IsAdmin) && !studentAccountAdminInd)
			{
				userObj.cc_email = null;
			}
			if (!fa.CheckViewAccess(FieldAccess.FieldList.personal_web, UsePublishFields, IsAdmin) && !studentAccountAdminInd)
			{
				userObj.personal_web = null;
			}
			if (!fa.CheckViewAccess(FieldAccess.FieldList.screen_name, UsePublishFields, IsAdmin) && !studentAccountAdminInd)
			{
				userObj.screen_name = null;
			}
			// im_service is governed by the screen_name permission, as it is in
			// CheckEditAccessSecurity.
			if (!fa.CheckViewAccess(FieldAccess.FieldList.screen_name, UsePublishFields, IsAdmin) && !studentAccountAdminInd)
			{
				userObj.im_service = null;
			}
			// The custom fields ignore the student-account flag. Only CheckViewAccess decides.
			if (!fa.CheckViewAccess(FieldAccess.FieldList.custom_1, UsePublishFields, IsAdmin))
            {
                userObj.custom_field1 = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.custom_2, UsePublishFields, IsAdmin))
            {
                userObj.custom_field2 = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.custom_3, UsePublishFields, IsAdmin))
            {
                userObj.custom_field3 = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.custom_4, UsePublishFields, IsAdmin))
            {
                userObj.custom_field4 = null;
            }
			if (!fa.CheckViewAccess(FieldAccess.FieldList.custom_5, UsePublishFields, IsAdmin))
            {
                userObj.custom_field5 = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.custom_6, UsePublishFields, IsAdmin))
            {
                userObj.custom_field6 = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.custom_7, UsePublishFields, IsAdmin))
            {
                userObj.custom_field7 = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.custom_8, UsePublishFields, IsAdmin))
            {
                userObj.custom_field8 = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.custom_9, UsePublishFields, IsAdmin))
            {
                userObj.custom_field9 = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.custom_10, UsePublishFields, IsAdmin))
            {
                userObj.custom_field10 = null;
            }
			// A null passed to the user_name setter is stored as null, since trimming applies only
			// to non-empty values.
			if (!fa.CheckViewAccess(FieldAccess.FieldList.user_name, UsePublishFields, IsAdmin))
			{
				userObj.user_name = null;
			}
			
            return userObj;
        }

        /// <summary>
        /// Works on this object before it is written. Each field the editor may not change is set
        /// to null, or to cNull.NullDatetime for dates. In most branches its DataMember name is
        /// also removed from FieldsToNull, using names such as "UserName" and "BirthDate".
        /// </summary>
        private void CheckEditAccessSecurity(int userId, int editUserId, int schoolId)
        {
            // Let Wizard do anything it wants. Otherwise, check for security permissions.
            if (userId != 100045)
			{
				bool studentAccountAdminInd = false;
				FieldAccess fa = new FieldAccess();
                fa.GetProfileFields(userId, editUserId, schoolId);
                // IsAdmin is set from AccessFuncs for the editor. When it is true, every branch
                // below is skipped except the other_lastname reset.
                IsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, userId);
                if (!IsAdmin)
                {
                    // Tasks and roles are loaded only for non-admins. The student-account flag
                    // needs both lists non-null, a role with base_role_id 31 or 10147, and a task
                    // with id 2302 or 52787.
                    var taskList = Task.P3MasterTaskLoad(schoolId, userId); 
                    var roleList = Role.RoleListGetByUserId(schoolId, userId);
					if (taskList != null && roleList != null)
                    {
                        var isParentCenterUser = roleList.Find(r => r.base_role_id == 31);
                        var isAdHocRelUser = roleList.Find(r => r.base_role_id == 10147);
                        if (isParentCenterUser != null || isAdHocRelUser != null)
                        {
                            var task = taskList.Find(t => t.TaskId == 2302 || t.TaskId == 52787);
                            if (task.TaskId > 0)
                            {
                                studentAccountAdminInd = true; // this means we can edit some fields that ya can't normally
                            }
                        }
                    }
                }
				other_lastname = null;  // nobody can do this yet (API only), so always ignore it
                FieldsToNull.Remove("OtherLastName");  // I don't want it nulled, since I set it to null.
                // These branches require admin or the matching profile field permission. The
                // student-account flag does not apply to them.
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.firstname))
                {
                    firstname = null;
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.lastname))
                {
                    lastname = null;
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.user_name))
                {
                    user_name = null;
                    FieldsToNull.Remove("UserName");  // I don't want it nulled, since I set it to null.
                }
				if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.ssn))
                {
                    ssn = null;
                    FieldsToNull.Remove("Ssn");  // I don't want it nulled, since I set it to null.
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.prefix))
                {
                    prefix = null;
                    FieldsToNull.Remove("Prefix");  // I don't want it nulled, since I set it to null.
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.suffix))
                {
                    suffix = null;
                    FieldsToNull.Remove("Suffix");  // I don't want it nulled, since I set it to null.
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.maidenname))
                {
                    maidenname = null;
                    FieldsToNull.Remove("MaidenName");  // I don't want it nulled, since I set it to null.
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.nickname))
                {
                    nickname = null;
                    FieldsToNull.Remove("NickName");  // I don't want it nulled, since I set it to null.
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.middlename))
                {
                    middlename = null;
                    FieldsToNull.Remove("MiddleName");  // I don't want it nulled, since I set it to null.
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.dob))
                {
                    dob = cNull.NullDatetime;
                    FieldsToNull.Remove("BirthDate");  // I don't want it nulled, since I set it to null.
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.gender))
                {
                    gender = null;
                    FieldsToNull.Remove("Gender");  // I don't want it nulled, since I set it to null.
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.boarding_or_day))
                {
                    boarding_or_day = null;
                    FieldsToNull.Remove("BoardingOrDay");  // I don't want it nulled, since I set it to null.
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.living_status))
                {
                    living_status = null;
                    FieldsToNull.Remove("LivingStatus");  // I don't want it nulled, since I set it to null.
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.is_abroad))
                {
                    is_abroad = null;
                    FieldsToNull.Remove("IsAbroad");  // I don't want it nulled, since I set it to null.
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.retire_date))
                {
                    retire_date = cNull.NullDatetime;
                    FieldsToNull.Remove("RetireDate");  // I don't want it nulled, since I set it to null.
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.citizenship))
                {
                    citizenship = null;
                    FieldsToNull.Remove("Citizenship");  // I don't want it nulled, since I set it to null.
                }
				if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.personal_bio))
				{
					personal_bio = null;
					FieldsToNull.Remove("PersonalBio");  // I don't want it nulled, since I set it to null.
				}
				if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.religion))
				{
					religion_type_id = null;
					FieldsToNull.Remove("ReligionTypeId");  // I don't want it nulled, since I set it to null.
				}
				if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.affiliation))
				{
					affiliation = null;
					FieldsToNull.Remove("Affiliation");  // I don't want it nulled, since I set it to null.
				}
				if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.ethnicity))
				{
					ethnicity_type_id = null;
					FieldsToNull.Remove("EthnicityType");  // I don't want it nulled, since I set it to null.
				}
				// One deceased permission governs both the flag and its date.
				if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.deceased))
				{
					deceased = null;
					deceased_date = cNull.NullDatetime;
					FieldsToNull.Remove("IsDeceased");  // I don't want it nulled, since I set it to null.
					FieldsToNull.Remove("DeceasedDate");  // I don't want it nulled, since I set it to null.
				}
                // For greeting, email, cc_email, personal_web, screen_name, im_service and lost,
                // the student-account flag also preserves the value.
                if (!IsAdmin && !studentAccountAdminInd && !fa.hasProfileFieldAccess(FieldAccess.FieldList.greeting))
                {
                    greeting = null;
                    FieldsToNull.Remove("Greeting");  // I don't want it nulled, since I set it to null.
                }
                if (!IsAdmin && !studentAccountAdminInd && !fa.hasProfileFieldAccess(FieldAccess.FieldList.email))
                {
                    email = null;
                    FieldsToNull.Remove("Email");  // I don't want it nulled, since I set it to null.
                }
                if (!IsAdmin && !studentAccountAdminInd) // emailBad wasn't in the table view.  If you can edit the email, then you can edit emailBad
                {
                    email_bad_bool = null;
                    FieldsToNull.Remove("EmailIsBad");  // I don't want it nulled, since I set it to null.
                }
                if (!IsAdmin && !studentAccountAdminInd && !fa.hasProfileFieldAccess(FieldAccess.FieldList.bcc_email))
                {
                    cc_email = null;
                    FieldsToNull.Remove("CcEmail");  // I don't want it nulled, since I set it to null.
                }
                if (!IsAdmin && !studentAccountAdminInd) // cc_emailBad wasn't in the table view.  If you can edit the cc_email, then you can edit cc_emailBad
                {
                    cc_email_bad_bool = null;
                    FieldsToNull.Remove("CcEmailIsBad");  // I don't want it nulled, since I set it to null.
                }
                if (!IsAdmin && !studentAccountAdminInd && !fa.hasProfileFieldAccess(FieldAccess.FieldList.personal_web))
                {
                    personal_web = null;
                    FieldsToNull.Remove("PersonalWebsite");  // I don't want it nulled, since I set it to null.
                }
                // screen_name and im_service share the screen_name permission and are cleared
                // together.
                if (!IsAdmin && !studentAccountAdminInd && !fa.hasProfileFieldAccess(FieldAccess.FieldList.screen_name))
                {
                    screen_name = null;
                    im_service = null;
                    FieldsToNull.Remove("ScreenName");  // I don't want it nulled, since I set it to null.
                    FieldsToNull.Remove("IMService");  // I don't want it nulled, since I set it to null.
                }
                if (!IsAdmin && !studentAccountAdminInd && !fa.hasProfileFieldAccess(FieldAccess.FieldList.lost))
                {
                    lost = null;
                    FieldsToNull.Remove("IsLost");  // I don't want it nulled, since I set it to null.
                }
                // The custom fields ignore the student-account flag. Only admin or per-field
                // access keeps them.
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.custom_1))
                {
                    custom_field1 = null;
                    FieldsToNull.Remove("CustomField1");  // I don't want it nulled, since I set it to null.
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.custom_2))
                {
                    custom_field2 = null;
                    FieldsToNull.Remove("CustomField2");  // I don't want it nulled, since I set it to null.
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.custom_3))
                {
                    custom_field3 = null;
                    FieldsToNull.Remove("CustomField3");  // I don't want it nulled, since I set it to null.
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.custom_4))
                {
                    custom_field4 = null;
                    FieldsToNull.Remove("CustomField4");  // I don't want it nulled, since I set it to null.
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.custom_5))
                {
                    custom_field5 = null;
                    FieldsToNull.Remove("CustomField5");  // I don't want it nulled, since I set it to null.
                }
				if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.custom_6))
				{
					custom_field6 = null;
					FieldsToNull.Remove("CustomField6");  // I don't want it nulled, since I set it to null.
				}
				if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.custom_7))
				{
					custom_field7 = null;
					FieldsToNull.Remove("CustomField7");  // I don't want it nulled, since I set it to null.
				}
				if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.custom_8))
				{
					custom_field8 = null;
					FieldsToNull.Remove("CustomField8");  // I don't want it nulled, since I set it to null.
				}
				if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.custom_9))
				{
					custom_field9 = null;
					FieldsToNull.Remove("CustomField9");  // I don't want it nulled, since I set it to null.
				}
				if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.custom_10))
				{
					custom_field10 = null;
					FieldsToNull.Remove("CustomField10");  // I don't want it nulled, since I set it to null.
				}

                // host_id, bio and Note are admin-only: no field permission lets a non-admin keep
                // them.
                if (!IsAdmin)
                {
                    host_id = null;
					bio = null;
					Note = null;
                    FieldsToNull.Remove("HostId");  // I don't want it nulled, since I set it to null.
					FieldsToNull.Remove("MiscBio");  // I don't want it nulled, since I set it to null.
                    FieldsToNull.Remove("Note");  // I don't want it nulled, since I set it to null.
                }
            }
        }
		#endregion

		#region Inner Classes

		/// <summary>
		/// A private nested User that also carries the object_data_xml column.
		/// </summary>
		class RepoUser : User
		{
			[DALColumn("object_data_xml")]
			public string ObjectDataXml { get; set; }
		}
		/// <summary>
		/// Overrides IsFieldAllowed and isRecordAllowed of PublishedFieldsDataReader to hide fields
		/// based on privacy columns in the same row, while keeping every row.
		/// </summary>
		public class UserPrivacyFieldsEnforcer : PublishedFieldsDataReader
		{
			/// <summary>
			/// Fields that stay visible when publish_user_page marks a row private. It is static
			/// and built once by the static constructor.
			/// </summary>
			static readonly List<string> _nameFields;
			readonly int _schoolId;

			/// <summary>
			/// Cache of whether general email addresses are published.
			/// </summary>
			bool? _emailPublished;

			/// <summary>
			/// Keeps the school id so IsEmailPublished can reach that school's provider.
			/// </summary>
			public UserPrivacyFieldsEnforcer(IDataReader dataReader, int schoolId)
				: base(dataReader)
			{
				_schoolId = schoolId;
			}

			static UserPrivacyFieldsEnforcer()
			{
				_nameFields = new List<string>
				{
					"firstname", "lastname", "maidenname", "nickname", 
					"middlename", "prefix", "suffix",
                    "grad_year", "grade_level" 
				};
			}

			/// <summary>
			/// Reads the directory settings once per instance and caches the first row's
			/// allow_dir_email as a bool; no row caches false. The null check keeps later calls
			/// from querying again.
			/// </summary>
			private bool IsEmailPublished()
			{
				if (_emailPublished != null)
				{
					return _emailPublished.Value;
				}
				using (IDataReader dr = ((IDbDataProviderForUser) DbProviderFactory.GetDbProvider(_schoolId)).UserDirectorySettingsView())
				{
					if (dr.Read())
					{
						_emailPublished = Convert.ToBoolean(dr["allow_dir_email"]);
					}
					else
					{
						_emailPublished = false;
					}
				}
				return _emailPublished.Value;
			}

			protected override bool IsFieldAllowed(string name)
			{
				// When the underlying reader is not really open, every field is allowed.
				if (!_drIsReallyOpen)
					return true;

				// Any one of the four email checks hiding the field is enough. cc_email is gated
				// by the same show_email, publish_email and publish_user_page columns, plus its
				// own bad flag.
				if (CheckFieldIsPrivate(name, "email", "show_email")) return false;
				if (CheckFieldIsPrivate(name, "email", "publish_email")) return false;
				if (CheckFieldIsPrivate(name, "email", "publish_user_page")) return false;
				if (CheckFieldIsPrivateYes(name, "email", "email_bad")) return false;

				if (CheckFieldIsPrivate(name, "cc_email", "show_email")) return false;
				if (CheckFieldIsPrivate(name, "cc_email", "publish_email")) return false;
				if (CheckFieldIsPrivate(name, "cc_email", "publish_user_page")) return false;
				if (CheckFieldIsPrivateYes(name, "cc_email", "cc_email_bad")) return false;

				// Each optional name part has its own show_ column. The field is hidden when that
				// column marks it private.
				if (CheckFieldIsPrivate(name, "prefix", "show_prefix")) return false;
				if (CheckFieldIsPrivate(name, "suffix", "show_suffix")) return false;
				if (CheckFieldIsPrivate(name, "maidenname", "show_maidenname")) return false;
				if (CheckFieldIsPrivate(name, "nickname", "show_nickname")) return false;
				if (CheckFieldIsPrivate(name, "middlename", "show_middlename")) return false;

				// When publish_user_page marks the row private, only the fields in _nameFields
				// pass, matched ignoring case: "FirstName" passes and "dob" does not. Everything
				// else is hidden, including fields the checks above allowed.
				if (DoesBoolFieldSayPrivate("publish_user_page"))
				{
					var found = false;
					foreach (string f in _nameFields)
					{
						if (StringUtility.CaseInsensitiveMatch(f, name))
						{
							found = true;
							break;
						}
					}
					if (!found)
					{
						return false;
					}
				}
				return true;
			}

			/// <summary>
			/// Returns true, meaning hide, only when name matches expectedName ignoring case and
			/// the privacy column exists with a value IsValueYes accepts. A missing column leaves
			/// the field visible. A non-string value reaches IsValueYes as null through the as
			/// cast.
			/// </summary>
			private bool CheckFieldIsPrivateYes(string name, string expectedName, string privacyField)
			{
				if (StringUtility.CaseInsensitiveMatch(name, expectedName))
				{
					int fi = fieldIdx(privacyField);
					if (fi >= 0)
					{
						return FieldContent.IsValueYes(_dr[fi] as string);
					}
				}
				return false;
			}

			/// <summary>
			/// Rows are never filtered here; only individual fields are.
			/// </summary>
			protected override bool isRecordAllowed()
			{
				return true;
			}
		}
        /// <summary>
        /// Lookup entry point through IBaseFactory. Only integer ids are supported.
        /// </summary>
        public class Factory : IBaseFactory<IBaseObj>
        {
            public IBaseObj getById(int schoolId, int loggedInUserId, int objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                // Delegates to the four-argument UserDetailsGet, so no task list or master user id
                // is passed and ssn comes back cleared on either permission path.
                return User.UserDetailsGet(schoolId, loggedInUserId, objId, ePermission);
            }

            public IBaseObj getById(int schoolId, int loggedInUserId, object objId, cEnum.eTypeOfPermission ePermission,
                List<string> requestedProperties)
            {
                // Any non-integer id is rejected with NotSupportedException.
                throw new NotSupportedException("Users can only be looked up by an integer id.");
            }
        }
		#endregion
	}
}
