/*
 * Holds one person's record as a business object and provides the static queries and save paths
 * around it. Properties map to reader columns through DALColumn/DBColumn attributes and to the
 * data contract through DataMember; static methods get a per-school IDbDataProviderForUser, call
 * one stored operation and fill User objects with cCBO. A detail read goes through UserDetailsGet,
 * then LoadReferencedProperties2 for photo and languages, then CheckViewAccessSecurity for PUBLIC
 * callers. Saves run through the BaseObj overrides: NewRecordValidation and CreateObject for
 * inserts, UpdateRecordValidation and UpdateObject for updates, where CheckEditAccessSecurity
 * strips fields the caller may not edit. Two thread-static flags, UsePublishFields and IsAdmin,
 * carry the permission mode from the entry method into the masking code on the same thread.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using sellaRel.nAuthorization;
using sellaRel.nBlExceptions;
using sellaRel.nMedia;
using sellaRel.nP3Engine;
using sellaRel.nSecurity;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nUserManagement
{
    /// <summary>
    /// The KnownType entries let the DataContract serializer handle the UserLanguage list, the
    /// cStudentInfoBase sub-object and the PhotoItem members; Namespace "" keeps the contract
    /// elements out of any XML namespace.
    /// </summary>
    [Serializable()]
    [KnownType(typeof(UserLanguage))]
    [DataContract(Namespace = "")]
    [KnownType(typeof(cStudentInfoBase))]
    [KnownType(typeof(PhotoItem))]
    public class User : BaseObj, IUser
    {
        /// <summary>
        /// Turns on BaseObj's FieldsToNull handling for this type. CheckEditAccessSecurity depends
        /// on it and removes contract names such as "Ssn" or "Email" from that collection whenever
        /// it withholds a field.
        /// </summary>
        public User()
        {
            _useFieldsToNull = true;
        }

        /// <summary>
        /// Position of the row within a paged or directory result. It is filled only when the
        /// reader has a user_number column.
        /// </summary>
        [DALColumn("user_number")]
        [DataMember]
        public int RowNumber { get; set; }

        /// <summary>
        /// Total row count that a paged reader reports in its total_users column, repeated on every
        /// row.
        /// </summary>
        [DataMember]
        [DALColumn("total_users")]
        public int RowTotal { get; set; }

        /// <summary>
        /// Several DALColumn aliases let readers that name the key dd_id, id or user_id all fill
        /// this property. The value is kept in the base _internal_id, so the BaseObj identity and
        /// the user id are always the same field.
        /// </summary>
        [DALColumn("dd_id")]
        [DALColumn("id")]
        [DataMember(Name = "UserId")]
        [DALColumn("user_id", DALColumn.Primary.Yes)]
        public int? user_id
        {
            // Returns the id kept in the base class; null means the object has not been inserted
            // yet (NewRecordValidation requires exactly that).
            get { return _internal_id;}
            set { MakeDirty(); _internal_id = value; }
        }

        protected string _firstname;
        /// <summary>
        /// Besides firstname, this property also fills from a dd_description column, so a
        /// dropdown-style reader (dd_id, dd_description) yields users with id and first name set.
        /// </summary>
        [DataMember(Name="FirstName")]
        [DALColumn("firstname", DALColumn.Primary.Yes)]
        [DALColumn("dd_description")]
        public string firstname
        {
            get { return _firstname; }
            set { MakeDirty(); _firstname = value; }
        }

        protected string _lastname;
        [DataMember(Name = "LastName")]
        public string lastname
        {
            get { return _lastname; }
            set { MakeDirty(); _lastname = value; }
        }

        /// <summary>
        /// This is obsolete, regardless user adm/hr categorization as student should be moved to cStudentInfoBase. 
        /// For backward compatibility, grad_year is still usable as if it is a property of User class, 
        /// but it is just wrapped in a property referring to StudentInfo.GradYaer.
        /// </summary>
        [WebApiNotExposed]
        [Obsolete("Use StudentInfo.GradYear instead")]
        public string grad_year
        {
            // A user with no StudentInfo reports a null grad year. This property has no
            // DataMember, so over the contract the value only travels inside StudentInfo.
            get { return _studentInfo != null ? _studentInfo.GradYear : null; }
            // The first assignment creates a cStudentInfo when none exists, so setting a grad year
            // on a plain user silently gives it student info.
            set { MakeDirty(); if (_studentInfo == null) _studentInfo = new cStudentInfo(); _studentInfo.GradYear = value; }
        }

        protected string _email;
        [DataMember(Name = "Email")]
        public string email
        {
            get { return _email; }
            set { MakeDirty(); _email = value; }
        }

        protected string _password;
        [WebApiNotExposed]
        public string password
        {
            get { return _password; }
            set { MakeDirty(); _password = value; }
        }

        protected string _user_name;
        [WebApiNotExposed]
        [DataMember(Name="UserName")]
        [DBColumn("user_name")]
        public string user_name
        {
            get { return _user_name; }
            // Names are trimmed before they are stored, so " jsmith " is saved as "jsmith". Null
            // and empty values are stored unchanged.
            set { MakeDirty(); if (!string.IsNullOrEmpty(value)) _user_name = value.Trim(); else _user_name = value; }
        }

        protected string _temp_password;
        [WebApiNotExposed]
        public string temp_password
        {
            get { return _temp_password; }
            set { MakeDirty(); _temp_password = value; }
        }

        protected string _host_id;
        /// <summary>
        /// Filled from either a conversion_string or a host_id column. Non-admin updates always
        /// drop it in CheckEditAccessSecurity.
        /// </summary>
        [DataMember(Name = "HostId")]
        [DALColumn("conversion_string", DALColumn.Primary.Yes)]
        [DALColumn("host_id", DALColumn.Primary.Yes)]
        public string host_id
        {
            get { return _host_id; }
            set { MakeDirty(); _host_id = value; }
        }

        protected string _greeting;
        [DataMember(Name = "Greeting")]
        public string greeting
        {
            get { return _greeting; }
            set { MakeDirty(); _greeting = value; }
        }

        protected string _maidenname;
        [DataMember(Name = "MaidenName")]
        public string maidenname
        {
            get { return _maidenname; }
            set { MakeDirty(); _maidenname = value; }
        }

        protected string _nickname;
        [DataMember(Name = "NickName")]
        public string nickname
        {
            get { return _nickname; }
            set { MakeDirty(); _nickname = value; }
        }


        protected string _prefix;
        [DataMember(Name = "Prefix")]
        public string prefix
        {
            get { return _prefix; }
            set { MakeDirty(); _prefix = value; }
        }

        protected string _suffix;
        [DBColumn("suffix")]
        [DataMember(Name = "Suffix")]
        public string suffix
        {
            get { return _suffix; }
            set { MakeDirty(); _suffix = value; }
        }

        protected string _middlename;
        [DataMember(Name = "MiddleName")]
        public string middlename
        {
            get { return _middlename; }
            set { MakeDirty(); _middlename = value; }
        }


        [DataMember(Name = "Ssn")]
        [WebApiNotExposed]
        public string ssn { get; set; }

        [WebApiNotExposed]
        [DALColumn("special_ssn_access")]
        public bool SpecialSSNAccess { get; set; }


        [WebApiNotExposed]
        [DBColumn("email_bad")]
        public string email_bad
        {
            // Text view over the same _email_bad flag as email_bad_bool: null and false both read
            // as "No", and only true reads as "Yes".
            get { return _email_bad.HasValue && _email_bad.Value ? "Yes" : "No"; }
            // Only a case-insensitive "yes" stores true. "YES" gives true, while "No", "maybe" and
            // null all give false, because string.Compare(null, "yes") is nonzero. Assigning null
            // through this property therefore stores false, not null.
            set { _email_bad = Convert.ToBoolean(0 == string.Compare(value, "yes", StringComparison.OrdinalIgnoreCase)); }
        }

        protected bool? _email_bad;
        [DBColumn("email_bad")]
        [DataMember(Name = "EmailIsBad")]
        [WebApiNotExposed]
        public bool? email_bad_bool
        {
            get { return _email_bad; }
            set { MakeDirty(); _email_bad = value; }
        }

        protected DateTime _retire_date;
        [WebApiNotExposed]
        [DataMember(Name = "RetireDate")]
        [DBColumn("retire_date")]
        public DateTime retire_date
        {
            get { return _retire_date; }
            set { MakeDirty(); _retire_date = value; }
        }

        protected string _other_lastname;
        [DataMember(Name = "OtherLastName")]
        [DBColumn("other_lastname")]
        public string other_lastname
        {
            get { return _other_lastname; }
            set { MakeDirty(); _other_lastname = value; }
        }

        protected string _cc_email;
        [WebApiNotExposed]
        [DBColumn("cc_email")]
        [DataMember(Name = "CcEmail")]
        public string cc_email
        {
            get { return _cc_email; }
            set { MakeDirty(); _cc_email = value; }
        }

        [WebApiNotExposed]
        [DBColumn("cc_email_bad")]
        public string cc_email_bad
        {
            // Same Yes/No view as email_bad, over _cc_email_bad.
            get { return _cc_email_bad.HasValue && _cc_email_bad.Value ? "Yes" : "No"; }
            // As with email_bad, any value other than a case-insensitive "yes", null included,
            // stores false.
            set { _cc_email_bad = Convert.ToBoolean(0 == string.Compare(value, "yes", StringComparison.OrdinalIgnoreCase)); }
        }

        protected bool? _cc_email_bad;
        [WebApiNotExposed]
        [DBColumn("cc_email_bad")]
        [DataMember(Name = "CcEmailIsBad")]
        public bool? cc_email_bad_bool
        {
            get { return _cc_email_bad; }
            set { MakeDirty(); _cc_email_bad = value; }
        }

        protected int? _religion_type_id;
        [DataMember(Name = "ReligionTypeId")]
        [WebApiNotExposed]
        [DBColumn("religion_type_id")]
        public int? religion_type_id
        {
            get { return _religion_type_id; }
            set { MakeDirty(); _religion_type_id = value; }
        }

        protected string _affiliation;
        [DataMember(Name = "Affiliation")]
        public string affiliation
        {
            get { return _affiliation; }
            set { MakeDirty(); _affiliation = value; }
        }

        [DataMember]
        [DBNotExposed]
        public string StudentDisplay
        {
            // Built on every read by UserUtility.UserNameDisplay from the first, last and nick
            // names plus the grad year, or an empty grad year when there is no StudentInfo.
            // RepoBrowserDisplay returns this value.
            get { return (this.StudentInfo != null) ? UserUtility.UserNameDisplay(firstname, lastname, nickname, this.StudentInfo.GradYear) : UserUtility.UserNameDisplay(firstname, lastname, nickname, ""); }
            // Assignments are discarded, so filling or deserializing this member never changes the
            // computed value.
            set { }
        }

        protected string _display_name;
        [DataMember(Name = "DisplayName")]
        [DALColumn("description")]
        public string display_name
        {
            get { return _display_name; }
            set { _display_name = value; } 
        }

        protected bool? _show_email;
        [WebApiNotExposed]
        [DBNotExposed]
        public bool? show_email
        {
            get { return _show_email; }
            set { _show_email = value; }
        }


        protected cStudentInfoBase _studentInfo;
        /// <summary>
        /// Marked DALSubInfo so the filler populates it as a nested cStudentInfoBase. grad_year and
        /// StudentDisplay both read through it.
        /// </summary>
        [DataMember]
        [DALSubInfo(typeof(cStudentInfoBase))]
        public cStudentInfoBase StudentInfo
        {
            get { return _studentInfo; }
            set { _studentInfo = value; }
        }

        /// <summary>
        /// Thread-static, so each thread has its own copy, starting false. UserDetailsGet sets it,
        /// and CheckViewAccessSecurity reads it as the publish-fields switch; a value left by an
        /// earlier call on the same thread persists until it is set again.
        /// </summary>
        [ThreadStatic]
        private static bool _usePublishFields;
        /// <summary>
        /// Per-thread admin flag. UserDetailsGet sets it from the permission, then
        /// CheckViewAccessSecurity, CheckEditAccessSecurity and UpdateUserPhoto each overwrite it
        /// with a real admin check for the acting user before they use it.
        /// </summary>
        [ThreadStatic]
        private static bool _isAdmin;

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


        private int? _ethnicityTypeId;
        [DataMember(Name = "EthnicityType")]
        [DBColumn("ethnicity_type_id")]
        public int? ethnicity_type_id
        {
            get { return _ethnicityTypeId; }
            set { MakeDirty(); _ethnicityTypeId = value; }
        }

        private string _citizenship;
        [DataMember(Name = "Citizenship")]
        public string citizenship
        {
            get { return _citizenship; }
            set { MakeDirty(); _citizenship = value; }
        }

        private string _personalWeb;
        [DBColumn("personal_web")]
        [DataMember(Name = "PersonalWebsite")]
        public string personal_web
        {
            get { return _personalWeb; }
            set { MakeDirty(); _personalWeb = value; }
        }

        private string _boardingOrDay;
        [DBColumn("boarding_or_day")]
        [DataMember(Name = "BoardingOrDay")]
        public string boarding_or_day
        {
            get { return _boardingOrDay; }
            set { MakeDirty(); _boardingOrDay = value; }
        }

        private bool? _deceased;
        [DataMember(Name = "IsDeceased")]
        [DBColumn("deceased")]
        public bool? deceased
        {
            get { return _deceased; }
            set { MakeDirty(); _deceased = value; }
        }

        private DateTime _deceasedDate;
        [DataMember(Name = "DeceasedDate")]
        [DBColumn("deceased_date")]
        public DateTime deceased_date
        {
            get { return _deceasedDate; }
            set { MakeDirty(); _deceasedDate = value; }
        }

        private string _livingStatus;
        [DBColumn("living_status")]
        [DataMember(Name = "LivingStatus")]
        public string living_status
        {
            get { return _livingStatus; }
            set { MakeDirty(); _livingStatus = value; }
        }

        [DataMember(Name = "IsAbroad")]
        [DBColumn("is_abroad")]
        public bool? is_abroad { get; set; }

        [DataMember(Name = "ScreenName")]
        [DBColumn("screen_name")]
        public string screen_name { get; set; }

        [DataMember(Name = "IMService")]
        [DBColumn("im_service")]
        public string im_service { get; set; }

        [DBColumn("lost")]
        [DataMember(Name = "IsLost")]
        public bool? lost { get; set; }

        protected string _gender;
        [DataMember(Name = "Gender")]
        public string gender
        {
            get { return _gender; }
            set { MakeDirty(); _gender = value; }
        }

        protected DateTime _dob;
        [DBColumn("dob")]
        [DataMember(Name = "BirthDate")]
        public DateTime dob
        {
            get { return _dob; }
            set { MakeDirty(); _dob = value; }
        }

        [DataMember(Name = "PersonalBio")]
        [DBColumn("personal_bio")]
        public string personal_bio { get; set; }

        [DataMember(Name = "MiscBio")]
        [DBColumn("bio")]
        public string bio { get; set; }

        private string _note;
        [DataMember(Name = "Note")]
        public string Note
        {
            get { return _note; }
            set { MakeDirty(); _note = value; }
        }

        private int? _citizenship_id;
        [DBColumn("citizenship_id")]
        [DataMember(Name = "CitizenshipId")]
        public int? citizenship_id
        {
            get { return _citizenship_id; }
            set { MakeDirty(); _citizenship_id = value; }
        }

        private int? _latino_hispanic;
        [DBColumn("latino_hispanic")]
        [DataMember(Name = "LatinoHispanic")]
        public int? latino_hispanic
        {
            get { return _latino_hispanic; }
            set { MakeDirty(); _latino_hispanic = value; }
        }

        private bool? _in_state_resident;
        [DBColumn("in_state_resident")]
        [DataMember(Name = "InStateResident")]
        public bool? in_state_resident
        {
            get { return _in_state_resident; }
            set { MakeDirty(); _in_state_resident = value; }
        }

        [DataMember(Name = "ResidentCounty")]
        [DBColumn("resident_county")]
        public string resident_county { get; set; }

        private DateTime _resident_from_date;
        [DataMember(Name = "ResidentFromDate")]
        [DBColumn("resident_from_date")]
        public DateTime resident_from_date
        {
            get { return _resident_from_date; }
            set { MakeDirty(); _resident_from_date = value; }
        }


        [DataMember(Name = "BirthPlace")]
        [DBColumn("birth_place")]
        public string birth_place { get; set; }

        private int? _primary_language_id;
        [DataMember(Name = "PrimaryLanguageId")]
        [DBColumn("primary_language_id")]
        public int? primary_language_id
        {
            get { return _primary_language_id; }
            set { MakeDirty(); _primary_language_id = value; }
        }

        //DAL RECORDSET VARIABLES - Student Languages
        protected List<UserLanguage> _spoken_languages;
        /// <summary>
        /// Filled as a DALSubInfo list. On update, BuildSpokenLanguagesXml serializes it to
        /// languagesXml, and edit security may clear it first.
        /// </summary>
        [DataMember(Name = "SpokenLanguages")]
        [DALSubInfo(typeof(UserLanguage))]
        public List<UserLanguage> spoken_languages
        {
            get { return _spoken_languages; }
            set { _spoken_languages = value; }
        }

        /// <summary>
        /// XML form of spoken_languages. UpdateObject rebuilds it from the list right before the
        /// provider update, so a value set by a caller is overwritten.
        /// </summary>
        [DataMember]
        public string languagesXml { get; set; }

        internal void LoadUserLanguages(int userId)
        {
            // Reads _school_id.Value, so school_id must already be set; UserDetailsGet assigns it
            // before loading. A user not loaded from the database gets a null list instead of a
            // query.
            if (_loadedFromDb)
                _spoken_languages = UserLanguage.UserLanguagesGet(_school_id.Value, userId);
            else
                _spoken_languages = null;
        }

        [DataMember(Name = "VisaNumber")]
        [DBColumn("visa_number")]
        public string visa_number { get; set; }

        private int? _visa_type_id;
        [DBColumn("visa_type_id")]
        [DataMember(Name = "VisaTypeId")]
        public int? visa_type_id
        {
            get { return _visa_type_id; }
            set { MakeDirty(); _visa_type_id = value; }
        }

        private int? _visa_status;
        [DataMember(Name = "VisaStatus")]
        [DBColumn("visa_status")]
        public int? visa_status
        {
            get { return _visa_status; }
            set { MakeDirty(); _visa_status = value; }
        }

        private DateTime _visa_issue_date;
        [DBColumn("visa_issue_date")]
        [DataMember(Name = "VisaIssueDate")]
        public DateTime visa_issue_date
        {
            get { return _visa_issue_date; }
            set { MakeDirty(); _visa_issue_date = value; }
        }

        private DateTime _visa_expire_date;
        [DataMember(Name = "VisaExpireDate")]
        [DBColumn("visa_expire_date")]
        public DateTime visa_expire_date
        {
            get { return _visa_expire_date; }
            set { MakeDirty(); _visa_expire_date = value; }
        }

        [DataMember(Name = "PassportNumber")]
        [DBColumn("passport_number")]
        public string passport_number { get; set; }

        private DateTime _passport_expire_date;
        [DataMember(Name = "PassportExpireDate")]
        [DBColumn("passport_expire_date")]
        public DateTime passport_expire_date
        {
            get { return _passport_expire_date; }
            set { MakeDirty(); _passport_expire_date = value; }
        }

        private string _student_id;
        [DBColumn("student_id")]
        [DataMember(Name = "StudentId")]
        public string student_id
        {
            get { return _student_id; }
            set { MakeDirty(); _student_id = value; }
        }

        private string _locker_nbr;
        [DataMember(Name = "LockerNbr")]
        [DBColumn("locker_nbr")]
        public string locker_nbr
        {
            get { return _locker_nbr; }
            set { MakeDirty(); _locker_nbr = value; }
        }

        private string _locker_combo;
        [DataMember(Name = "LockerCombo")]
        [DBColumn("locker_combo")]
        public string locker_combo
        {
            get { return _locker_combo; }
            set { MakeDirty(); _locker_combo = value; }
        }

        private string _mailbox_nbr;
        [DBColumn("mailbox_nbr")]
        [DataMember(Name = "MailboxNbr")]
        public string mailbox_nbr
        {
            get { return _mailbox_nbr; }
            set { MakeDirty(); _mailbox_nbr = value; }
        }

        private string _mailbox_combo;
        [DBColumn("mailbox_combo")]
        [DataMember(Name = "MailboxCombo")]
        public string mailbox_combo
        {
            get { return _mailbox_combo; }
            set { MakeDirty(); _mailbox_combo = value; }
        }

        [DBNotExposed]
        [WebApiNotExposed]
        public bool? manager_ind { get; set; }

        [DBNotExposed]
        [DataMember(Name = "ParentId")]
        public int? parent_id { get; set; }

        private bool? _publishUserPage;
        [DataMember(Name = "PublishUserPage")]
        public bool? publish_user_page
        {
            get { return _publishUserPage; }
            set { MakeDirty(); _publishUserPage = value; }
        }

        private bool? _gradebook_default_ind;
        [DataMember(Name = "GradebookDefaultInd")]
        public bool? gradebook_default_ind
        {
            get { return _gradebook_default_ind; }
            set { MakeDirty(); _gradebook_default_ind = value; }
        }

        private int? _default_persona_id;
        [DataMember(Name = "DefaultPersonaId")]
        public int? default_persona_id
        {
            get { return _default_persona_id; }
            set { MakeDirty(); _default_persona_id = value; }
        }


        [DBColumn("sdf_varchar1")]
        [DataMember(Name = "CustomField1")]
        public string custom_field1 { get; set; }

        [DBColumn("sdf_varchar2")]
        [DataMember(Name = "CustomField2")]
        public string custom_field2 { get; set; }

        [DBColumn("sdf_varchar3")]
        [DataMember(Name = "CustomField3")]
        public string custom_field3 { get; set; }

        [DBColumn("sdf_varchar4")]
        [DataMember(Name = "CustomField4")]
        public string custom_field4 { get; set; }

        [DBColumn("sdf_varchar5")]
        [DataMember(Name = "CustomField5")]
        public string custom_field5 { get; set; }

        [DBColumn("sdf_varchar6")]
        [DataMember(Name = "CustomField6")]
        public string custom_field6 { get; set; }

        [DBColumn("sdf_varchar7")]
        [DataMember(Name = "CustomField7")]
        public string custom_field7 { get; set; }

        [DBColumn("sdf_varchar8")]
        [DataMember(Name = "CustomField8")]
        public string custom_field8 { get; set; }

        [DBColumn("sdf_varchar9")]
        [DataMember(Name = "CustomField9")]
        public string custom_field9 { get; set; }

        [DBColumn("sdf_varchar10")]
        [DataMember(Name = "CustomField10")]
        public string custom_field10 { get; set; }

        private PhotoItem _profile_photo;
        [DataMember(Name = "ProfilePhoto")]
        public PhotoItem profile_photo
        {
            get { 
                if(_profile_photo != null){
                    // Every read stamps the photo with this user's current school URL, school id
                    // and the "user" FTP subfolder. A photo assigned before school_id was known
                    // therefore still carries the right context when it is used.
                    _profile_photo.SchoolUrl = school_url;
                    _profile_photo.school_id = school_id;
                    _profile_photo.FtpSubdir = "user";
                }
                return _profile_photo; 
            }
            set { _profile_photo = value; }
        }

        internal void LoadUserProfilePhoto(int loggedInUserId, int userId)
        {
            // Database-loaded users fetch their photo with the viewer's id. Otherwise an empty
            // PhotoItem with the school id and "user" subfolder is created, so profile_photo is
            // not null on a new user.
            if (_loadedFromDb)
                _profile_photo = PhotoItem.PhotoItemGetByUser(_school_id.Value, loggedInUserId, userId);
            else
                _profile_photo = new PhotoItem {school_id = school_id, FtpSubdir = "user"};
        }


        [WebApiNotExposed]
        public string school_url { get; set; }


        //Use with user detail or try to get full detail query
        public static User UserDetailsGet(int schoolId, int loggedInUserId, int userId, cEnum.eTypeOfPermission ePermission)
        {
            // Passes no task list and no master user id. In PUBLIC mode that means no
            // residence-information override, and the ssn test in CheckViewAccessSecurity fails on
            // both branches, so ssn is always cleared.
            return UserDetailsGet(schoolId, loggedInUserId, userId, ePermission, null, null);
        }

        //Use with user detail or try to get full detail query 
        public static User UserDetailsGet(int schoolId, int loggedInUserId, int userId, cEnum.eTypeOfPermission ePermission, List<Task> taskList, int? masterUserId)
        {
            // Ids of zero or below are rejected before any database call.
            if (userId < 1)
                throw new cBLException("User ID must be not null and greater than zero.", ExceptionCode.INVALID_ID);

            var dbp = (IDbDataProviderForUser) DbProviderFactory.GetDbProvider(schoolId);
            // The user-name argument is left as cNull.NullString, and the viewer id is passed so
            // the detail query can know who is asking.
            var ret = dbp.UserDetail(userId, cNull.NullString, loggedInUserId);
            
            // PUBLIC switches on publish-field masking and starts as non-admin. Every other
            // permission value is treated as admin mode, which skips masking entirely. Both values
            // go into the thread-static flags that CheckViewAccessSecurity reads.
            if (ePermission == cEnum.eTypeOfPermission.PUBLIC)
            {
                UsePublishFields = true;
                IsAdmin = false;
            }
            else
            {
                UsePublishFields = false;
                IsAdmin = true;
            }

            // FillType can yield null, for example when no row comes back, and the block below is
            // then skipped, so callers must handle a null user.
            User user = cCBO.FillType<User>(ret);

            if (user != null)
            {
                // Must come before LoadReferencedProperties2, because both loaders read
                // _school_id.Value.
                user.school_id = schoolId;


                // Default Disable Ssn Viewer for anyone who not permitted
                if (!UsePublishFields)
                    user.ssn = null;
                // Loads the photo and the languages only after ssn has been handled, so they are
                // part of the object that public masking inspects next.
                user.LoadReferencedProperties2(loggedInUserId, userId);

                // Only public callers reach the masking. It nulls fields in place and returns the
                // same instance.
                if (UsePublishFields)
                    user = CheckViewAccessSecurity(user, loggedInUserId, userId, schoolId, taskList, masterUserId);
            }

            return user;
        }

        //Use with Wh_User_Detail database stored procedure - User_Get webservices (previously system user detail)
        public static User WhUserDetailsGet(int schoolId, int loggedInUserId, int userId)
        {
            // Same id check as UserDetailsGet. This path loads no photo or languages and applies
            // no masking, only setting school_id.
            if (userId < 1)
                throw new cBLException("User ID must be not null and greater than zero.", ExceptionCode.INVALID_ID);

            var dbp = (IDbDataProviderForUser) DbProviderFactory.GetDbProvider(schoolId);
            User user = cCBO.FillType<User>(dbp.WhUserDetail(userId));
            if (user != null)
                user.school_id = schoolId;
            return user;
        }

        public static User UserInternetGet(int schoolId, int userId)
        {
            var dbp = (IDbDataProviderForUser) DbProviderFactory.GetDbProvider(schoolId);
            // Neither checks the id nor sets school_id on the result, so a caller that saves the
            // returned user must set school_id first.
            return cCBO.FillType<User>(dbp.UserInternetGet(userId));
        }


        public static List<UserLanguage> UserLanguagesGet(int schoolId, int userId)
        {
            var dbp = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId);
            // Fills a plain list straight from the reader, independent of any loaded User.
            IDataReader ret = dbp.UserLanguagesGet(userId);
            return cCBO.FillList<UserLanguage>(ret);
        }

        //Some still use this function
        public void UserEmailSave()
        {
            // Requires school_id to be set; .Value throws InvalidOperationException when it is
            // null. The whole object goes to the email update without the validation or edit-field
            // stripping that UpdateObject performs.
            var dbp = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(this.school_id.Value);
            dbp.UserEmailUpdate(this);
        }


        public static string User_NameGet(int schoolId, int userId)
        {
            // Uses the same detail query as UserDetailsGet but with a null viewer id. It returns
            // null when no user row is found.
            IDataReader ret = ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId)).UserDetail(userId, cNull.NullString, null);
            User user = cCBO.FillType<User>(ret);
            if (user != null)
                return user.user_name;
            return null;
        }

        /// <summary>
        /// Gets the user's host id
        /// </summary>
        /// <param name="schoolId">School Id</param>
        /// <param name="userId">User Id</param>
        /// <returns>The user's host id, or null if no user was found</returns>
        public static string User_HostIdGet(int schoolId, int userId)
        {
            // Shares the query of User_NameGet and differs only in the property returned.
            IDataReader ret = ((IDbDataProviderForUser) DbProviderFactory.GetDbProvider(schoolId)).UserDetail(userId, cNull.NullString, null);
            User user = cCBO.FillType<User>(ret);
            if (user != null)
                return user.host_id;
            return null;
        }

        public static List<T> User_IdGet<T>(int schoolId, int loggedInUserId, string userName) where T: User, new()
        {
            // Resolves the id by user name alone, with no password check. The list is empty when
            // authentication returns null and otherwise holds one new T carrying only user_id and
            // user_name; every other field keeps its default.
            Authentication success = Authentication.AuthenticateUserNameOnly(schoolId, loggedInUserId, userName);

            List<T> itemList = new List<T>();
            if (success != null)
            {
                T obj = new T();
                obj.user_id = success.user_id;
                obj.user_name = userName;
                itemList.Add(obj);
            }

            return itemList;
        }

        /// <summary>
        /// Searches for users that match the search criteria given
        /// </summary>
        /// <param name="schoolId">The school to query</param>
        /// <param name="searchField">Field to search on: firstname, lastname, maidenname, grad_year, email</param>
        /// <param name="searchValue">Value must be start of searchfield value</param>
        /// <param name="roleId">Role used for limiting search</param>
        /// <param name="excludeUserId">User in the case that will be excluded from results, ex: loggedin user</param>
        /// <returns>A collection of objects of type User</returns>
        public static List<User> UserSearch(int schoolId, string searchField, string searchValue, string roleId, int excludeUserId)
        {
            // The field name is sent to the provider as text, so it is checked against this fixed
            // list first. Array.IndexOf is case-sensitive: "FirstName" is rejected, while
            // "business" is accepted even though the summary does not list it.
            string[] possibleSearchFields = { "firstname", "lastname", "maidenname", "grad_year", "email", "business"};

            if (Array.IndexOf(possibleSearchFields, searchField) < 0)
                throw new cBLException(searchField + " is not a valid field to search on.");

            // If role was not provided, default parent role will be used
            if (string.IsNullOrEmpty(roleId))
            {
                //Get parent role
                List<Role> roles = Role.RoleGet(schoolId);
                // Scans every role, so if several roles have base_role_id 1 with base_role_ind
                // set, the last one in the list wins.
                foreach (Role roleToCheck in roles)
                {
                    if (roleToCheck.base_role_id == 1 && roleToCheck.base_role_ind)
                    {
                        roleId = roleToCheck.role_id.ToString();
                    }
                }
                // Fails when the school has no matching role, so the search never runs without a
                // role filter.
                if (string.IsNullOrEmpty(roleId))
                    throw new cBLException("No valid role was provided.");
            }

            IDbDataProviderForUser dbp = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillList<User>(dbp.UserSearch(searchField, searchValue, roleId, excludeUserId));
        }

        public static ResultList<T> User_List<T>(int schoolId, int loggedInUserId, string lastName, string firstName, string middlename, string email, string maidenname, string nickname, string gradYear, ResultPager pager) where T : User
        {
            // Validate input parms
            if (string.IsNullOrEmpty(lastName) && string.IsNullOrEmpty(firstName) && string.IsNullOrEmpty(middlename) && string.IsNullOrEmpty(email) && string.IsNullOrEmpty(maidenname) && string.IsNullOrEmpty(nickname) && string.IsNullOrEmpty(gradYear))
                throw new cBLException("Must supply at least one valid search criteria.", ExceptionCode.INCOMPLETE_FIELD_LIST);
            // Without a pager the defaults are a page size of 50, page 1 and one page, following
            // the ResultPager constructor order that GetNextPager shows.
            if (pager == null)
                pager = new ResultPager(50, 1, 1);

            // Validate any supplied input
            StringUtility.ValidateNameChars(lastName);
            // Every supplied criterion is passed through StringUtility's character checks before
            // it reaches the provider; grad year gets the numeric check and email the
            // email-character check.
            StringUtility.ValidateNameChars(firstName);
            StringUtility.ValidateNameChars(middlename);
            StringUtility.ValidateEmailChars(email);
            StringUtility.ValidateNameChars(maidenname);
            StringUtility.ValidateNameChars(nickname);
            StringUtility.ValidateNumericChars(gradYear);

            var provider = (IDbDataProviderForUser) DbProviderFactory.GetDbProvider(schoolId);
            // Birth date is never used as a filter here (cNull.NullDate). Paging is done in the
            // database by page index and size.
            IDataReader ur = provider.UserGet(lastName, firstName, middlename, email, maidenname, nickname, gradYear, cNull.NullDate, pager.PageIndex, pager.PageSize);
            // List results always pass through the privacy enforcer, whatever the caller's
            // permission. The using block disposes the wrapper once FillPagedList has read every
            // row.
            using (var publishedFields = new UserPrivacyFieldsEnforcer(ur, schoolId))
            {
                return cCBO.FillPagedList<T>(publishedFields);
            }
        }

        /// <summary>
        /// Hook that User_Directory applies to the filled list. It receives the whole list and
        /// returns the one that is handed back.
        /// </summary>
        public delegate cList<T> ProcessUserList<T>(cList<T> userList) where T : User; 
        public static cList<T> User_Directory<T>(int schoolId, int loggedInUserId,
                                        List<int> roleIdList,
                                        string lastName, string firstName, string email, string maidenname,
                                        string gradYear, string endGradYear,
                                        ProcessUserList<T> pProcessUserListMethod,
                                        bool usePublish, cEnum.eTypeOfPermission ePermission,
                                        int? start, int? end) where T : User
        {
            int startRow;
            int endRow;
            // A window is honoured only when start and end are both present and positive. Any
            // other combination, such as start 5 with end null, falls back to rows 1 to 200.
            if (start.HasValue && start.Value > 0 && end.HasValue && end.Value > 0)
            {
                if (end <= start)
                    throw new cBLException("End must be greater than start.", ExceptionCode.INVALID_VALUE_FOR_FIELD);
                // The span end − start may not exceed 200: start 1 with end 201 is accepted (span
                // 200), while end 202 is rejected (span 201).
                if (end - start > 200)
                    throw new cBLException("You can only get 200 users per call.", ExceptionCode.INVALID_VALUE_FOR_FIELD);
                startRow = start.Value;
                endRow = end.Value;
            }
            else
            {
                startRow = 1;
                endRow = 200;
            }

            // Joins role ids with commas, for example [3, 7] becomes ",3,7" and then "3,7" after
            // the leading comma is cut. An empty list gives "", and a null list throws in the
            // foreach.
            StringBuilder sb = new StringBuilder();
            foreach (int roleId in roleIdList)
            {
                sb.Append(",");
                sb.Append(roleId.ToString());
            }
            string roleIdString = sb.ToString();
            if (roleIdString.Length > 0) roleIdString = roleIdString.Substring(1);

            StringUtility.ValidateNameChars(lastName);
            StringUtility.ValidateNameChars(firstName);
            StringUtility.ValidateEmailChars(email);
            StringUtility.ValidateNameChars(maidenname);
            StringUtility.ValidateNumericChars(gradYear);

            var dbp = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId);
            // usePublish is passed to the stored query independently of ePermission, which below
            // only decides whether the privacy reader wrapper is applied.
            IDataReader ur = dbp.UserGetDirectory(loggedInUserId, roleIdString, lastName, firstName, email, maidenname, gradYear, endGradYear, startRow, endRow, usePublish);
            cList<T> userList;
            // Only PUBLIC callers get per-row field masking; every other permission reads the raw
            // columns.
            if (ePermission == cEnum.eTypeOfPermission.PUBLIC)
            {
                using (var publishedFields = new UserPrivacyFieldsEnforcer(ur, schoolId))
                {
                    userList = cCBO.FillList<T>(publishedFields);
                }
            }
            else
                userList = cCBO.FillList<T>(ur);

            // With no hook, consecutive duplicate rows are collapsed by GetUniqueUserList. A
            // supplied hook replaces that step completely.
            if (pProcessUserListMethod == null)
                userList = new ProcessUserList<T>(GetUniqueUserList<T>).Invoke(userList);
            else
                userList = pProcessUserListMethod.Invoke(userList);

            return userList;
        }

        public static cList<T> GetUniqueUserList<T>(cList<T> userList) where T : User
        {
            // Drops a row only when its id equals the id of the row just before it, so the result
            // relies on the provider ordering rows by user: ids [5, 5, 7, 5] give [5, 7, 5]. Rows
            // with no id are always kept and reset the tracker, so an id row after them is kept as
            // well.
            int lastUserId = -1;
            cList<T> uniqueUserList = new cList<T>();

            foreach(T userItem in userList)
            {
                if (userItem.user_id.HasValue)
                {
                    if (lastUserId != userItem.user_id.Value)
                        uniqueUserList.Add(userItem);
                    lastUserId = userItem.user_id.Value;
                }
                else
                {
                    uniqueUserList.Add(userItem);
                    lastUserId = -1;
                }

            }
            return uniqueUserList;
        }

        public static List<User> UserGroupChildrenGet(int schoolId, int userId, string schoolYearLabel, bool currentEnrollment)
        {
            var dbp = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId);
            // Straight pass-through: the stored operation decides which children, school year and
            // enrollment rule apply.
            IDataReader ret = dbp.UserGroupChildrenGet(userId, schoolYearLabel, currentEnrollment);
            return cCBO.FillList<User>(ret);
        }

        public static List<User> UserGetAllForRelationShipAdd(int schoolId, int loggedInUserId, string SearchValue, int SearchType)
        {
            // Callers who are not admins in a category get null rather than an empty list, and no
            // query runs.
            if (AccessFuncs.UserIsAdminInCategory(schoolId, loggedInUserId))
            {
                var dbp = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId);
                return cCBO.FillList<User>(dbp.UserGetAllForRelationShipAdd(loggedInUserId, SearchValue, SearchType));
            }
            return null;
        }

        // Common validation 
        [SuppressMessage("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength")]
        protected void CommonValidation()
        {
            //Required fields
            if (string.IsNullOrEmpty(this.firstname))
                throw new cBLException("Firstname is required.", ExceptionCode.INCOMPLETE_FIELD_LIST);

            // Runs only for new records, through NewRecordValidation. It requires first and last
            // names, checks living_status and boarding_or_day against fixed lists, defaults the
            // nullable flags, and normalizes gender.
            if (string.IsNullOrEmpty(this.lastname))
                throw new cBLException("Lastname is required.", ExceptionCode.INCOMPLETE_FIELD_LIST);

            // Validate that living_status value is from approved list
            switch (living_status)
            {
                // A null living_status is accepted the same as an empty string. The same holds
                // for boarding_or_day below.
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
                    {
                        throw new cBLException("Invalid value (\"" + living_status
                            + "\") for living_status.  Valid values are \"Single\", \"Married\", \"Separated\", \"Divorced\", \"Widowed\", \"Partner\"", ExceptionCode.INVALID_VALUE_FOR_FIELD);
                    }
            }

            // Missing deceased and publish_user_page flags are stored as false instead of null.
            if (!deceased.HasValue)
                deceased = false;
            if (!publish_user_page.HasValue)
                publish_user_page = false;

            if (in_state_resident.HasValue)
                if (!in_state_resident.Value)
                    in_state_resident = false;

            // EMAIL BAD VALUE
            if (cc_email_bad == null || !(cc_email_bad == "Yes" || cc_email_bad == "No"))
            {
                //If maintenance app does not supply a value, default to No
                cc_email_bad = "No";
            }
            if (email_bad == null || !(email_bad == "Yes" || email_bad == "No"))
            {
                //If maintenance app does not supply a value, default to No
                email_bad = "No";
            }

            // Allowed values are empty, "B" and "D", compared case-sensitively, so "b" is
            // rejected.
            switch (boarding_or_day)
            {
                case null:
                case "":
                case "B":
                case "D":
                    break;
                default:
                    {
                        throw new cBLException("Invalid value (\"" + boarding_or_day 
                            + "\") for boarding_or_day.  Valid values are \"D\", \"B\"",ExceptionCode.INVALID_VALUE_FOR_FIELD);
                    }
            }

            // gender - values stored in database is uppercase M or F, since we allow different case value to insert
            // we parse any value start with m or M to uppercase M, and any value start with f or F to uppercase F.
            // All other values, will set gender to empty.
            if (!string.IsNullOrEmpty(gender))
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
                    gender = string.Empty;
                }
            }
        }

        // override
        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            // Updates only check the id and set email flags; the required-field and value checks
            // of CommonValidation are not applied on this path.
            if (user_id == null || user_id.Value < 1)
                throw new cBLException("User ID must be not null and greater than zero.", ExceptionCode.INVALID_ID);
            CheckEmailFormat();
        }

        // Default behavior for NewRecordValidation
        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            // A null id, or one of zero or below, is accepted for a new record; a positive id is
            // rejected because CreateObject assigns the id from the insert.
            if (this.user_id != null)
                if (user_id.Value > 0)
                    throw new cBLException("UserID should not be set.", ExceptionCode.INVALID_VALUE_FOR_FIELD);
            // Email flags are set before CommonValidation, so a record that then fails validation
            // has still had email_bad changed in memory.
            CheckEmailFormat();
            CommonValidation();
        }

        // previously check bad email setting in SetBadEmail maintenance option in old pp
        protected void CheckEmailFormat()
        {
            // Flags are only ever raised to "Yes" and never reset to "No" here. cc_email is
            // examined only when the primary email is non-null.
            if (this.email != null)
            {
                // if you typed bad string on email primary, it also check to make sure email_bad is set
                if (StringUtility.InvalidEmailChars(this.email) == "Yes")
                {
                    this.email_bad = "Yes";
                }

                //This should function exactly as the check for the primary email.
                if (StringUtility.InvalidEmailChars(this.cc_email) == "Yes")
                {
                    this.cc_email_bad = "Yes";
                }
            }
        }

        public static int CreateUserAndRelationship(
                    int schoolId, string firstName, string lastName
                    , string userName, string middleName, string prefix
                    , string suffix, string maidenName, string nickName
                    , string email, string tempPassword, int relId
                    , int listAsParent, int parentalAccess
                    , int loggedInUserId, int userId, int? relationshipTypeId)
        {
            // Names must be non-empty and relId positive. The other text arguments are passed on
            // as given, null included.
            if (string.IsNullOrEmpty(firstName) || string.IsNullOrEmpty(lastName) || relId <= 0)
            {
                throw new cBLException(
                    "Firstname, Lastname and RelId are required."
                    , ExceptionCode.INVALID_VALUE_FOR_FIELD);
            }

            int newUserId; 

            try
            {
                newUserId = ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId)).CreateUserAndRelationship(
                        firstName, lastName, userName, middleName, prefix
                        , suffix, maidenName, nickName, email, tempPassword
                        , relId, listAsParent, parentalAccess
                        , loggedInUserId, userId, relationshipTypeId
                    );
            }
            catch (Exception e)
            {
                // A provider error whose message contains "User Name" becomes a uniqueness error.
                // Any other exception is rethrown unchanged by the bare throw, keeping its stack
                // trace.
                if ((e.Message.Contains("User Name")))
                    throw new cBLException("User Name must be unique.", ExceptionCode.INVALID_VALUE_FOR_FIELD);
                throw;
            }

            // if tmpPassword not null, store it as the hashed temp password
            if (!string.IsNullOrEmpty(tempPassword))
            {
                // Runs only after the row exists, because it needs newUserId. The temp password is
                // stored separately, hashed with Scrypt, with userId recorded as the acting user.
                UserPassword.UserPasswordSet(schoolId, newUserId, UserPassword.PasswordTypeEnum.Temp, tempPassword, userId, cEnum.HashTypeEnum.Scrypt);
            }
            return newUserId;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            try
            {
                // school_id must be set. The new id comes back from the insert and goes through
                // the user_id setter, which marks the object dirty.
                user_id = ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(this.school_id.Value)).UserInsert(loggedInUserId, this);

            }
            catch (Exception e)
            {
                // Same "User Name" message mapping as CreateUserAndRelationship.
                if ((e.Message.Contains("User Name")))
                    throw new cBLException("User Name must be unique.", ExceptionCode.INVALID_VALUE_FOR_FIELD);
                throw;
            }
            return user_id.Value;
        }

        public static void UserDelete(int schoolId, int loggedInUserId, int userId)
        {
            var dbp = ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId));
            // Pass-through; the stored operation receives both the acting user and the target.
            dbp.UserDelete(loggedInUserId, userId);
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            // Passes a null property list to the full overload.
            return UpdateObject(loggedInUserId, null);
        }

        /// <summary>
        /// Order matters: edit security first nulls withheld fields and may clear spoken_languages,
        /// and only then is languagesXml rebuilt, so the XML matches the filtered list. user_id and
        /// school_id must both be set, since .Value is read on each.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId, string[] propertiesToUpdate)
        {
            //Security Review
            CheckEditAccessSecurity(loggedInUserId, user_id.Value, school_id.Value);
            BuildSpokenLanguagesXml();

            var dbp = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(school_id.Value);
            dbp.UserUpdate(loggedInUserId, this);

            return user_id.Value;
        }

        public int UpdateUserPhoto(int loggedInUserId, int? currentTaskId = null)
        {
            // The security check is skipped when the acting user is 100045 or when the current
            // task id is in this list (53116). In every other case the caller needs admin rights
            // or profile access to user_photo.
            List<int?> exemptTaskIds = new List<int?> { (int)nAdmissions.Process.ProcessAction.Process };

            //End user can edit.
            if (loggedInUserId != Relationship.UserIdForExternalSystem && !exemptTaskIds.Contains(currentTaskId))
            {
                FieldAccess fa = new FieldAccess();
                fa.GetProfileFields(loggedInUserId, user_id.Value, school_id.Value);
                // Overwrites the thread-static IsAdmin, so the permission mode an earlier
                // UserDetailsGet left on this thread is replaced.
                IsAdmin = AccessFuncs.UserIsAdminInCategory(school_id.Value, loggedInUserId);
                if (IsAdmin == false && !fa.hasProfileFieldAccess(FieldAccess.FieldList.user_photo))
                {
                    throw new cBLException("User photo not editable.", ExceptionCode.PERMISSION_DENIED);
                }
            }

            //Will be used to save into UserPhoto table
            // user has only one photo, so size_type is like 'large_0'.
            List<PhotoItem> photList = new List<PhotoItem> {profile_photo};

            //Manage temps
            FileUtility fUtility = new FileUtility(school_id.Value, user_id.Value, photList);
            // profile_photo must be non-null; its large_filename selects the temp file that
            // FileUtility processes with the given flags and the values 72 and 96.
            fUtility.ManageTempFiles(true, false, profile_photo.large_filename, 72, 96);

            //Make Image properties to match what databse expects
            fUtility.UpdateImageProperties();

            //Save XML into database
            cList<PhotoItem> pl = cCBO.FillList<PhotoItem>(((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(school_id.Value)).UserPhotoSave(user_id.Value, fUtility.BuildFileXml()));

            //Manage final images
            fUtility.ManagePhotoFiles(pl, "user");
            // Returns whatever photo_id the profile_photo holds after the save and the final file
            // handling.
            return profile_photo.photo_id;
        }
        
        public static int UserViewedSave(int schoolId, int viewerId, int pk, int? viewType, int? pfTaskId, int? pfRoleGroupId)
        {
            var dbp = ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId));
            // Returns the provider's integer result unchanged; viewType, task and role group may
            // be null.
            var ret = dbp.UserViewedSave(viewerId, pk, viewType, pfTaskId, pfRoleGroupId);
            return ret;
        }

        // This method is really for backlogic. When backlogic update student record, we need to update student group
        // because the new position grade level and dept data.
        public static void UserMaintainGroups(int schoolId, int userId)
        {
            var dbp = ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId));
            // Pass-through; all group maintenance happens in the stored operation.
            dbp.UserMaintainGroups(userId);
        }

        public static void SaveDefaultPersonaId(int schoolId, int userId, int? newPersonaId)
        {
            var dbp = ((IDbDataProviderForUser) DbProviderFactory.GetDbProvider(schoolId));
            // A null persona id is passed through as is.
            dbp.SaveDefaultPersonaId(userId, newPersonaId);
        }

        public static void EnrollTeacherInSchoolYear(int schoolId, int loggedInUserId, int userId, List<int> levelList, DateTime dateAppointed, DateTime previousDateAppointed, List<int> deptList, List<int> gradeList, List<int> roleList)
        {
            // A level list with at least one entry is required only when previousDateAppointed is
            // DateTime.MinValue. When a previous date is given, levelList may be null or empty and
            // still reaches GenerateEmploymentXML.
            if (previousDateAppointed == DateTime.MinValue)
            {
                if (levelList == null)
                    throw new cBLException("levelList is required. (null)");
                if (levelList.Count <= 0)
                    throw new cBLException("levelList is required to have at least one entity.");
            }

            // All lists and both dates are packed into one XML string, so the provider receives
            // the whole enrollment in a single call.
            string employmentInfoXml = EmploymentInfo.GenerateEmploymentXML(levelList, dateAppointed, previousDateAppointed, deptList, gradeList, roleList);

            var dbp = ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId));
            dbp.EnrollTeacherInSchoolYear(userId, employmentInfoXml, loggedInUserId);

        }

        public void LoadReferencedProperties2(int loggedInUserId, int userId)
        {
            // Both loaders read _school_id.Value, so school_id must be set before this call.
            LoadUserProfilePhoto(loggedInUserId, userId);
            LoadUserLanguages(userId);
        }

        /// <summary>
        /// Reader wrapper for list queries. PublishedFieldsDataReader asks IsFieldAllowed about
        /// each column by name and isRecordAllowed about each row, so privacy is decided per row
        /// from that row's own flag columns.
        /// </summary>
        public class UserPrivacyFieldsEnforcer : PublishedFieldsDataReader
        {
            [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
            private readonly int _schoolId;

            public UserPrivacyFieldsEnforcer(IDataReader dataReader, int schoolId) : base(dataReader)
            {
                _schoolId = schoolId;
            }

            /// <summary>
            /// The columns still readable when the row's publish_user_page flag says private; the
            /// comparison is case-insensitive.
            /// </summary>
            private static readonly List<string> _nameFields = new List<string>()
                                                                   {
                                                                       "firstname", "lastname", "maidenname",
                                                                       "nickname", "middlename", "prefix", "suffix",
                                                                       "grad_year", "grade_level"
                                                                   };

            protected override bool IsFieldAllowed(string name)
            {
                // When the wrapped reader is not really open there is no current row to read flags
                // from, so every column is allowed.
                if (!_drIsReallyOpen) return true;

                // email is withheld if any one of show_email, publish_email or publish_user_page
                // reports private for this row, or if email_bad holds a Yes value.
                if (CheckFieldIsPrivate(name, "email", "show_email"))
                {
                    return false;
                }
                if (CheckFieldIsPrivate(name, "email", "publish_email"))
                {
                    return false;
                }
                if (CheckFieldIsPrivate(name, "email", "publish_user_page"))
                {
                    return false;
                }
                if (CheckFieldIsPrivateYes(name, "email", "email_bad"))
                {
                    return false;
                }

                // cc_email follows the same four tests as email, with cc_email_bad as its
                // bad-address flag.
                if (CheckFieldIsPrivate(name, "cc_email", "show_email"))
                {
                    return false;
                }
                if (CheckFieldIsPrivate(name, "cc_email", "publish_email"))
                {
                    return false;
                }
                if (CheckFieldIsPrivate(name, "cc_email", "publish_user_page"))
                {
                    return false;
                }
                if (CheckFieldIsPrivateYes(name, "cc_email", "cc_email_bad"))
                {
                    return false;
                }

                // Each optional name part has its own show_ flag, so, for example, nickname can be
                // hidden while prefix stays visible.
                if (CheckFieldIsPrivate(name, "prefix", "show_prefix")) return false;
                if (CheckFieldIsPrivate(name, "suffix", "show_suffix")) return false;
                if (CheckFieldIsPrivate(name, "maidenname", "show_maidenname")) return false;
                if (CheckFieldIsPrivate(name, "nickname", "show_nickname")) return false;
                if (CheckFieldIsPrivate(name, "middlename", "show_middlename")) return false;

                // A private user page hides every column except the name fields. For such a row
                // "firstname" and "FIRSTNAME" pass, while "dob" and "user_id" are withheld.
                if (DoesBoolFieldSayPrivate("publish_user_page"))
                {
                    bool fieldIsName = false;
                    foreach (string nameField in _nameFields)
                    {
                        if (StringUtility.CaseInsensitiveMatch(nameField, name))
                        {
                            fieldIsName = true;
                            break;
                        }
                    }
                    if (!fieldIsName)
                    {
                        return false;
                    }
                }

                return true;
            }

            private bool CheckFieldIsPrivateYes(string name, string expectedName, string privacyField)
            {
                // Acts only on the column named expectedName. A reader without the privacy column
                // (index below 0) treats the field as not private.
                if (StringUtility.CaseInsensitiveMatch(name, expectedName))
                {
                    int privacyIdx = fieldIdx(privacyField);
                    if (privacyIdx >= 0)
                    {
                        // The flag column is read as a string and checked with
                        // FieldContent.IsValueYes; a null flag is not Yes.
                        return FieldContent.IsValueYes(_dr[privacyIdx] as string);
                    }
                }
                return false;
            }

            protected override bool isRecordAllowed()
            {
                // No row is ever dropped; this wrapper only hides individual columns.
                return true;
            }
        }

        /// <summary>
        /// Here userId is the viewer and viewUserId the user being viewed; UserDetailsGet passes
        /// loggedInUserId and userId in that order. UsePublishFields is still true from the caller,
        /// and IsAdmin is recomputed for the viewer.
        /// </summary>
        private static User CheckViewAccessSecurity(User userObj, int userId, int viewUserId, int schoolId, List<Task> taskList, int? masterUserId)
        {
            bool showResidenceInformation = false;

            FieldAccess fa = new FieldAccess();
            fa.GetProfileFields(userId, viewUserId, schoolId);
            fa.GetPublishFields(userId, viewUserId, schoolId);
            IsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, userId);

            // The residence override applies only when a task list is passed, the viewer holds a
            // role with base_role_id 31 or 10147, and the list contains task 2302 or 52787. It
            // then keeps greeting, email, cc_email, personal_web, screen_name and im_service
            // whatever their view access.
            if (taskList != null)
            {
                List<Role> roleList = Role.RoleListGetByUserId(schoolId, userId);
                Role parentRole = roleList.Find(delegate(Role r) { return r.base_role_id == 31; });
                Role familyRole = roleList.Find(delegate(Role r) { return r.base_role_id == 10147; });

                if (parentRole != null ||
                    familyRole != null)
                {
                    foreach (Task task in taskList)
                    {
                        if (task.TaskId == 2302 ||
                            task.TaskId == 52787)
                        {
                            showResidenceInformation = true;
                        }

                    }
                }
            }

            //Name fields
            if (!fa.CheckViewAccess(FieldAccess.FieldList.prefix, UsePublishFields, IsAdmin)){
                // Each field whose view access fails is set to null in place; dates use
                // cNull.NullDatetime because DateTime cannot be null.
                userObj.prefix = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.suffix, UsePublishFields, IsAdmin)) {
                userObj.suffix = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.maidenname, UsePublishFields, IsAdmin)) {
                userObj.maidenname = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.nickname, UsePublishFields, IsAdmin)) {
                userObj.nickname = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.middlename, UsePublishFields, IsAdmin))
            {
                userObj.middlename = null;
            }

            //Any admin can see SSN because both authentication and being admin provide admin rights, so ask for masterusertype instead of authorize user(masterUserId) == searched user(userId)
            if (!(IsAdmin && userObj.SpecialSSNAccess && masterUserId == userId)
                && !(masterUserId == viewUserId && fa.hasProfileFieldAccess(FieldAccess.FieldList.ssn)))
                userObj.ssn = null;
            // The ssn test above keeps the number only when the viewer is admin, the record has
            // SpecialSSNAccess and masterUserId equals the viewer, or when masterUserId equals the
            // viewed user and profile access allows ssn. With masterUserId null neither holds.
            if (!fa.CheckViewAccess(FieldAccess.FieldList.dob, UsePublishFields, IsAdmin) ){
                userObj.dob = cNull.NullDatetime;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.gender, UsePublishFields, IsAdmin)){
                userObj.gender = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.boarding_or_day, UsePublishFields, IsAdmin)){
                userObj.boarding_or_day = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.living_status, UsePublishFields, IsAdmin)){
                userObj.living_status = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.is_abroad, UsePublishFields, IsAdmin)){
                userObj.is_abroad = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.retire_date, UsePublishFields, IsAdmin)){
                userObj.retire_date = cNull.NullDatetime;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.citizenship, UsePublishFields, IsAdmin)){
                userObj.citizenship = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.personal_bio, UsePublishFields, IsAdmin)){
                userObj.personal_bio = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.religion, UsePublishFields, IsAdmin)){
                userObj.religion_type_id = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.affiliation, UsePublishFields, IsAdmin)){
                userObj.affiliation = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.ethnicity, UsePublishFields, IsAdmin)){
                userObj.ethnicity_type_id = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.greeting, UsePublishFields, IsAdmin) && (!showResidenceInformation)){
                userObj.greeting = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.email, UsePublishFields, IsAdmin) && (!showResidenceInformation)){
                userObj.email = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.bcc_email, UsePublishFields, IsAdmin) && (!showResidenceInformation)){
                userObj.cc_email = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.personal_web, UsePublishFields, IsAdmin) && (!showResidenceInformation)){
                userObj.personal_web = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.screen_name, UsePublishFields, IsAdmin) && (!showResidenceInformation)){
                userObj.screen_name = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.screen_name, UsePublishFields, IsAdmin) && (!showResidenceInformation)){
                // im_service is decided by the screen_name access entry, so both contact fields
                // are shown or hidden together.
                userObj.im_service = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.custom_1, UsePublishFields, IsAdmin)){
                userObj.custom_field1 = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.custom_2, UsePublishFields, IsAdmin)){
                userObj.custom_field2 = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.custom_3, UsePublishFields, IsAdmin)){
                userObj.custom_field3 = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.custom_4, UsePublishFields, IsAdmin)){
                userObj.custom_field4 = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.custom_5, UsePublishFields, IsAdmin)){
                userObj.custom_field5 = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.custom_6, UsePublishFields, IsAdmin)){
                userObj.custom_field6 = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.custom_7, UsePublishFields, IsAdmin)){
                userObj.custom_field7 = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.custom_8, UsePublishFields, IsAdmin)){
                userObj.custom_field8 = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.custom_9, UsePublishFields, IsAdmin)){
                userObj.custom_field9 = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.custom_10, UsePublishFields, IsAdmin)){
                userObj.custom_field10 = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.user_name, UsePublishFields, IsAdmin)){
                userObj.user_name = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.latino_hispanic, UsePublishFields, IsAdmin)){
                userObj.latino_hispanic = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.in_state_resident, UsePublishFields, IsAdmin)){
                userObj.in_state_resident = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.resident_county, UsePublishFields, IsAdmin)){
                userObj.resident_county = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.resident_from_date, UsePublishFields, IsAdmin)){
                userObj.resident_from_date = cNull.NullDatetime;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.birth_place, UsePublishFields, IsAdmin)){
                userObj.birth_place = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.primary_language_id, UsePublishFields, IsAdmin)){
                userObj.primary_language_id = null;
            }
            // The language list is emptied rather than set to null, so callers still receive a
            // list; a null list is left alone.
            if (!fa.CheckViewAccess(FieldAccess.FieldList.spoken_languages, UsePublishFields, IsAdmin) && userObj.spoken_languages != null){
                userObj.spoken_languages.Clear();
            }
            // One visa access entry governs all five visa fields below, and one passport entry
            // governs both passport fields.
            if (!fa.CheckViewAccess(FieldAccess.FieldList.visa, UsePublishFields, IsAdmin)){
                userObj.visa_status = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.visa, UsePublishFields, IsAdmin)){
                userObj.visa_type_id = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.visa, UsePublishFields, IsAdmin)){
                userObj.visa_number = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.visa, UsePublishFields, IsAdmin)){
                userObj.visa_issue_date = cNull.NullDatetime;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.visa, UsePublishFields, IsAdmin)){
                userObj.visa_expire_date = cNull.NullDatetime;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.passport, UsePublishFields, IsAdmin)){
                userObj.passport_number = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.passport, UsePublishFields, IsAdmin)){
                userObj.passport_expire_date = cNull.NullDatetime;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.student_id, UsePublishFields, IsAdmin)){
                userObj.student_id = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.locker_nbr, UsePublishFields, IsAdmin)){
                userObj.locker_nbr = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.locker_combo, UsePublishFields, IsAdmin)){
                userObj.locker_combo = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.mailbox_nbr, UsePublishFields, IsAdmin)){
                userObj.mailbox_nbr = null;
            }
            if (!fa.CheckViewAccess(FieldAccess.FieldList.mailbox_combo, UsePublishFields, IsAdmin)){
                userObj.mailbox_combo = null;
            }
            // A hidden photo becomes null, replacing the object that LoadUserProfilePhoto created.
            if (!fa.CheckViewAccess(FieldAccess.FieldList.user_photo, UsePublishFields, IsAdmin) && userObj.profile_photo != null){
                userObj.profile_photo = null;
            }
            return userObj;
        }

        void CheckEditAccessSecurity(int userId, int editUserId, int schoolId)
        {
            // Acting user 100045 skips every check, and the object is saved exactly as supplied.
            if (userId != Relationship.UserIdForExternalSystem)
            {
                bool showResidenceInformation = false;

                FieldAccess fa = new FieldAccess();
                fa.GetProfileFields(userId, editUserId, schoolId);
                // Overwrites the thread-static IsAdmin for the acting user. Admins keep every
                // field except other_lastname.
                IsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, userId);

                if (!IsAdmin)
                {
                    // Task and role lists are loaded only for non-admins, to decide the same
                    // residence-information override that CheckViewAccessSecurity uses.
                    List<Task> taskList = Task.P3MasterTaskLoad(schoolId, userId);

                    List<Role> roleList = Role.RoleListGetByUserId(schoolId, userId);

                    if (taskList != null && roleList != null)
                    {
                        Role parentRole = roleList.Find(delegate(Role r) { return r.base_role_id == 31; });
                        Role familyRole = roleList.Find(delegate(Role r) { return r.base_role_id == 10147; });

                        if (parentRole != null ||
                            familyRole != null)
                        {
                            Task residenceTask = taskList.Find(delegate(Task t) { return t.TaskId == 2302 || t.TaskId == 52787; });
                            // Needs a task with id 2302 or 52787 plus a role with base_role_id 31
                            // or 10147; either list being null leaves the override off.
                            if (residenceTask != null && residenceTask.TaskId > 0)
                            {
                                showResidenceInformation = true;
                            }
                        }
                    }
                }

                // Applies to everyone who reaches this point, admins included, so other_lastname
                // is never changed through UpdateObject.
                other_lastname = null;
                FieldsToNull.Remove("OtherLastName");

                // Name fields Admin can edit regardless permission
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.firstname))
                {
                    // First and last names are nulled without a FieldsToNull removal, unlike the
                    // fields below. For every other withheld field, the property is nulled and its
                    // contract name is dropped from FieldsToNull.
                    firstname = null;
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.lastname))
                {
                    lastname = null;
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.user_name))
                {
                    user_name = null;
                    FieldsToNull.Remove("UserName");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.ssn)){
                    ssn = null;
                    FieldsToNull.Remove("Ssn");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.prefix)){
                    prefix = null;
                    FieldsToNull.Remove("Prefix");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.suffix)){
                    suffix = null;
                    FieldsToNull.Remove("Suffix");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.maidenname)){
                    maidenname = null;
                    FieldsToNull.Remove("MaidenName");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.nickname)){
                    nickname = null;
                    FieldsToNull.Remove("NickName");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.middlename)){
                    middlename = null;
                    FieldsToNull.Remove("MiddleName");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.dob)){
                    dob = cNull.NullDatetime;
                    FieldsToNull.Remove("BirthDate");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.gender)){
                    gender = null;
                    FieldsToNull.Remove("Gender");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.boarding_or_day))
                {
                    boarding_or_day = null;
                    FieldsToNull.Remove("BoardingOrDay");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.living_status))
                {
                    living_status = null;
                    FieldsToNull.Remove("LivingStatus");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.is_abroad))
                {
                    is_abroad = null;
                    FieldsToNull.Remove("IsAbroad");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.retire_date))
                {
                    retire_date = cNull.NullDatetime;
                    FieldsToNull.Remove("RetireDate");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.citizenship))
                {
                    citizenship = null;
                    FieldsToNull.Remove("Citizenship");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.personal_bio)){
                    personal_bio = null;
                    FieldsToNull.Remove("PersonalBio");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.religion))
                {
                    religion_type_id = null;
                    FieldsToNull.Remove("ReligionTypeId");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.affiliation))
                {
                    affiliation = null;
                    FieldsToNull.Remove("Affiliation");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.ethnicity))
                {
                    ethnicity_type_id = null;
                    FieldsToNull.Remove("EthnicityType");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.deceased)){
                    this.deceased = null;
                    this.deceased_date = cNull.NullDatetime;
                    FieldsToNull.Remove("IsDeceased");
                    FieldsToNull.Remove("DeceasedDate");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.latino_hispanic)){
                    latino_hispanic = null;
                    FieldsToNull.Remove("LatinoHispanic");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.in_state_resident)){
                    in_state_resident = null;
                    FieldsToNull.Remove("InStateResident");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.resident_county))
                {
                    resident_county = null;
                    FieldsToNull.Remove("ResidentCounty");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.resident_from_date)){
                    resident_from_date = cNull.NullDatetime;
                    FieldsToNull.Remove("ResidentFromDate");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.birth_place)){
                    birth_place = null;
                    FieldsToNull.Remove("BirthPlace");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.primary_language_id)){
                    primary_language_id = null;
                    FieldsToNull.Remove("PrimaryLanguageId");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.spoken_languages))
                {
                    // The list is emptied in place, and since UpdateObject builds languagesXml
                    // afterwards, the XML sent holds no languages.
                    if (spoken_languages != null) 
                        spoken_languages.Clear(); 
                    FieldsToNull.Remove("SpokenLanguages");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.visa))
                {
                    visa_status = null;
                    visa_type_id = null;
                    visa_number = null;
                    visa_issue_date = cNull.NullDatetime;
                    visa_expire_date = cNull.NullDatetime;
                    FieldsToNull.Remove("VisaStatus");
                    FieldsToNull.Remove("VisaTypeId");
                    FieldsToNull.Remove("VisaNumber");
                    FieldsToNull.Remove("VisaIssueDate");
                    FieldsToNull.Remove("VisaExpireDate");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.passport))
                {
                    passport_number = null;
                    passport_expire_date = cNull.NullDatetime;
                    FieldsToNull.Remove("PassportNumber");
                    FieldsToNull.Remove("PassportExpireDate");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.student_id)){
                    student_id = null;
                    FieldsToNull.Remove("StudentId");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.locker_nbr)){
                    locker_nbr = null;
                    FieldsToNull.Remove("LockerNbr");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.locker_combo)){
                    locker_combo = null;
                    FieldsToNull.Remove("LockerCombo");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.mailbox_nbr)){
                    mailbox_nbr = null;
                    FieldsToNull.Remove("MailboxNbr");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.mailbox_combo))
                {
                    mailbox_combo = null;
                    FieldsToNull.Remove("MailboxCombo");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.user_photo))
                {
                    if (this.profile_photo != null)
                    {
                        // Dropping the photo here keeps a non-admin without user_photo access from
                        // sending photo data with the record update; photo changes have their own
                        // check in UpdateUserPhoto.
                        this.profile_photo = null;
                    }
                    FieldsToNull.Remove("ProfilePhoto");
                }

                // Residence-information users keep these contact fields even without field access.
                if (!IsAdmin && !showResidenceInformation && !fa.hasProfileFieldAccess(FieldAccess.FieldList.greeting))
                {
                    this.greeting = null;
                    FieldsToNull.Remove("Greeting");
                }
                if (!IsAdmin && !showResidenceInformation && !fa.hasProfileFieldAccess(FieldAccess.FieldList.email))
                {
                    email = null;
                    FieldsToNull.Remove("Email");
                }
                if (!IsAdmin && !showResidenceInformation)
                {
                    // The bad-address flags are dropped for every non-admin without the override,
                    // whatever their field access. They are cleared through the nullable property
                    // so they stay null.
                    email_bad_bool = null;
                    FieldsToNull.Remove("EmailIsBad");
                }
                if (!IsAdmin && !showResidenceInformation && !fa.hasProfileFieldAccess(FieldAccess.FieldList.bcc_email))
                {
                    cc_email = null;
                    FieldsToNull.Remove("CcEmail");
                }
                if (!IsAdmin && !showResidenceInformation)
                {
                    cc_email_bad_bool = null;
                    FieldsToNull.Remove("CcEmailIsBad");
                }
                if (!IsAdmin && !showResidenceInformation && !fa.hasProfileFieldAccess(FieldAccess.FieldList.personal_web)){
                    personal_web = null;
                    FieldsToNull.Remove("PersonalWebsite");
                }
                if (!IsAdmin && !showResidenceInformation && !fa.hasProfileFieldAccess(FieldAccess.FieldList.screen_name))
                {
                    screen_name = null;
                    im_service = null;
                    FieldsToNull.Remove("ScreenName");
                    FieldsToNull.Remove("IMService");
                }
                // lost follows the same residence-override rule as the contact fields, though it
                // is a status flag.
                if (!IsAdmin && !showResidenceInformation && !fa.hasProfileFieldAccess(FieldAccess.FieldList.lost))
                {
                    this.lost = null;
                    FieldsToNull.Remove("IsLost");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.custom_1)){
                    custom_field1 = null;
                    FieldsToNull.Remove("CustomField1");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.custom_2)){
                    custom_field2 = null;
                    FieldsToNull.Remove("CustomField2");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.custom_3)){
                    custom_field3 = null;
                    FieldsToNull.Remove("CustomField3");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.custom_4)){
                    custom_field4 = null;
                    FieldsToNull.Remove("CustomField4");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.custom_5)){
                    custom_field5 = null;
                    FieldsToNull.Remove("CustomField5");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.custom_6)){
                    custom_field6 = null;
                    FieldsToNull.Remove("CustomField6");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.custom_7)){
                    custom_field7 = null;
                    FieldsToNull.Remove("CustomField7");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.custom_8)){
                    custom_field8 = null;
                    FieldsToNull.Remove("CustomField8");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.custom_9)){
                    custom_field9 = null;
                    FieldsToNull.Remove("CustomField9");
                }
                if (!IsAdmin && !fa.hasProfileFieldAccess(FieldAccess.FieldList.custom_10)){
                    custom_field10 = null;
                    FieldsToNull.Remove("CustomField10");
                }

                // Only admin can update
                if (!IsAdmin)
                {
                    // host_id, bio and Note can only be changed by admins and the bypass id.
                    host_id = null;
                    bio = null;
                    Note = null;
                    FieldsToNull.Remove("HostId");
                    FieldsToNull.Remove("MiscBio");
                    FieldsToNull.Remove("Note");
                }
            }
        }

        #region Spoken Languages XML
        /// <summary>
        /// This function creates the XML data for the spoken_languages and stores it in languagesXml
        /// </summary>
        public void BuildSpokenLanguagesXml()
        {
            // A null list gives "<spoken_languages />". Ids 3 and 9 give
            // "<spoken_languages><language language_id=\"3\" /><language language_id=\"9\"
            // /></spoken_languages>", with no XML declaration because OmitXmlDeclaration is set.
            StringBuilder sbSpokenLanguages = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };
            using (XmlWriter writer = XmlWriter.Create(sbSpokenLanguages, settings))
            {

                writer.WriteStartDocument();
                writer.WriteStartElement("spoken_languages");

                if (spoken_languages != null)
                {
                    foreach (UserLanguage ul in spoken_languages)
                    {
                        writer.WriteStartElement("language");
                        writer.WriteAttributeString("language_id", ul.language_id.ToString());
                        writer.WriteEndElement();
                    }
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }

            // Read after the using block, once the writer has been closed and has flushed
            // everything into the StringBuilder.
            languagesXml = sbSpokenLanguages.ToString();
        }
        #endregion

        #region IBaseObj Members
        public override string RepoBrowserDisplay()
        {
            // Uses the same computed name as StudentDisplay, grad year included when StudentInfo
            // is present.
            return StudentDisplay;
        }

        public override string RepoBrowserTooltip()
        {
            // A null or empty email gives the display name followed by " (no email address)";
            // otherwise the display name, a space and the email.
            if (!string.IsNullOrEmpty(email)) {
                return RepoBrowserDisplay() + " " + email;
            }
            else
            {
                return RepoBrowserDisplay() + " (no email address)";
            }
        }
        #endregion

        private static ResultPager GetNextPager(ResultPager pager, int totalCount)
        {
            // Keeps page size and index and sets the page count to 1 + totalCount / PageSize using
            // integer division. For example, 120 rows at 50 per page gives 1 + 2 = 3. A PageSize
            // of zero throws DivideByZeroException.
            return new ResultPager(pager.PageSize, pager.PageIndex, 1+totalCount/pager.PageSize);
        }

        #region class IUserFactory
        public class Factory : IBaseFactory<IBaseObj>
        {
            #region IBaseFactory<IBaseObj> Members

            public IBaseObj getById(int schoolId, int loggedInUserId, int objId, cEnum.eTypeOfPermission ePermission, List<string> requestedProperties)
            {
                // Maps the generic factory call onto the short UserDetailsGet overload. It passes
                // neither a task list nor a master user id and does not look at
                // requestedProperties, so PUBLIC results always have ssn cleared and the residence
                // override off.
                return User.UserDetailsGet(schoolId, loggedInUserId, objId, ePermission);
            }
            #endregion

            // Members that only User.2.cs had (that copy stays out of the build).
            public IBaseObj getById(int schoolId, int loggedInUserId, object objId, cEnum.eTypeOfPermission ePermission,
                List<string> requestedProperties)
            {
                throw new NotSupportedException("Users can only be looked up by an integer id.");
            }
        }
        #endregion
    }
}
