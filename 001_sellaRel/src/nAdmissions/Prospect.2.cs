/*
 * Holds one admissions prospect as a serializable record and moves it between the admissions data
 * provider and callers. ProspectGet reads a multi-table dataset: it fills the scalar and
 * sub-object properties, parses consultant and custom-field XML from the head row, fills in empty
 * sub-objects, and copies in the album's first family photo. Saving goes through the validation
 * overrides and then UpdateObject. That method fills in missing sub-objects, prefixes attachment
 * names, and saves the record with XML built by two helpers. It then queues a notification when
 * the officer changes, processes the family photo and moves attachment files. The static
 * _officerId is shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using quateBex.nBusObjInterfaces.nInquiry;

using clEnum.nAdmissions;

using sellaRel.nBlExceptions;
using sellaRel.nUserManagement;
using sellaRel.nSchoolInfo;
using sellaRel.nInquiry;
using sellaRel.nMedia;
using sellaRel.nNotification;
using sellaRel.nTools;

using clEnum;

using clFileUtils.nLocal;

using Newtonsoft.Json;
using System.Configuration;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// KnownType lets the data-contract serializer accept these concrete classes where members are
    /// typed as interfaces, such as IUser or IStatusType.
    /// </summary>
    [KnownType(typeof(StatusType))]
    [KnownType(typeof(ReferralType))]
	[KnownType(typeof(AttachmentFile))]
    [KnownType(typeof(User))]
    [KnownType(typeof(GradeLevel))]
    [KnownType(typeof(AdmissionProgram))]
    [KnownType(typeof(InquirySource))]
    [KnownType(typeof(InactiveStatusType))]
    [KnownType(typeof(AdmissionPhotoItem))]
    [DataContract(Namespace = "")]
    public class Prospect : BaseObj, IProspect
    {
        /// <summary>
        /// Backing fields for the properties below; nullable types keep "not set" apart from false
        /// or zero.
        /// </summary>
        private int? _prospectInstanceId;
        private bool? _keepPrivate;
        private bool? _isInternational;
        private bool? _i20Form;
        private bool? _financialAid;
        private string _comment;
        private string _enteringYear;
        private string _referralText;
        private string _homeLanguage;
        private bool? _reApply;
        private string _reApplyComment;
        private bool? _skippedGrade;
        private string _skippedGradeComment;
        private bool? _withdrawn;
        private string _withdrawncomment;
        private bool? _specialConcerns;
        private string _specialConcernsComment;
        private bool? _eduSupportnotrequire;
        private string _eduSupportComment;
        private IAttachmentFile _eduSupportAttachment;
        private bool? _tutoringNeeded;
        private string _tutoringComment;
        private string _appReApllyComment;
        private string _appSkippedComment;
        private string _appWithdrawnComment;
        private string _appSpecConcernsComment;
        private string _appEduSupportComment;
        private byte? _prospectStatus;
        private int? _appRequestId;
        private int? _formId;
        private bool _onBoardInquiry;
        private bool? _currentYearInd;
        private int? _inactivateInd;
        private int? _activateInd;

        private IUser _candidateUser;
        private IGradeLevel _gradeLevel;
        private IProspectCheckList _prospectCheckList;
        private IAdmissionProgram _admissionProgram;
        private IReferralType _referralType;
        private IInquirySource _inquirySource;
        private List<User> _admissionConsultant;
        private IStatusType _prospectStatusType;
        private IInactiveStatusType _inactiveStatusType;
        private List<CustomField> _customField;
        private IAttachmentFile _ageVerificationAttachment;

        /// <summary>
        /// Id of the photo album holding the family photo; ProspectGet only loads a photo when it
        /// has a value, and ProcessSinglePhoto sets it from the save result.
        /// </summary>
        private int? _familyPhotoAlbumId;
        /// <summary>
        /// FamilyPhoto holds the photo already stored, as loaded by ProspectGet; FamilyPhotoNew
        /// holds a replacement candidate. UpdateObject passes both to ProcessSinglePhoto.
        /// </summary>
        private AdmissionPhotoItem _familyPhoto;
        private AdmissionPhotoItem _familyPhotoNew;

        /// <summary>
        /// Filled from the second table of the ProspectGet dataset.
        /// </summary>
        private List<InquirySource> _inquirylist;

        /// <summary>
        /// Static, so every Prospect in the process shares it; ProspectGet overwrites it with the
        /// officer id of each head row that has one.
        /// </summary>
        public static int _officerId = 0;

        public Prospect()
        {
            _useFieldsToNull = true;
        }

        #region Properties
        /// <summary>
        /// Record key; UpdateRecordValidation requires it to be at least 1, and attachment file
        /// names are prefixed with it.
        /// </summary>
        [DataMember]
        [DALColumn("prospect_instance_id")]
        public Nullable<int> ProspectInstanceId
        {
            get { return _prospectInstanceId; }
            set { _prospectInstanceId = value; }
        }

        [DataMember]
        [DALColumn("keep_private")]
        public Nullable<bool> KeepPrivate
        {
            get { return _keepPrivate; }
            set { _keepPrivate = value; }
        }

        /// <summary>
        /// Unlike its neighbours this property carries no DALColumn attribute.
        /// </summary>
        [DataMember]
        public Nullable<bool> International
        {
            get { return _isInternational; }
            set { _isInternational = value; }
        }

        [DataMember]
        [DALColumn("l20_form")]
        public Nullable<bool> I20Form
        {
            get { return _i20Form; }
            set { _i20Form = value; }
        }

        [DataMember]
        [DALColumn("financial_aid")]
        public Nullable<bool> FinancialAid
        {
            get { return _financialAid; }
            set { _financialAid = value; }
        }

        [DataMember]
        [DALColumn("comment")]
        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        [DataMember]
        [DALColumn("entering_year")]
        public string EnteringYear
        {
            get { return _enteringYear; }
            set { _enteringYear = value; }
        }

        [DataMember]
        [DALColumn("referral_text")]
        public string ReferralText
        {
            get { return _referralText; }
            set { _referralText = value; }
        }

        [DataMember]
        [DBColumn("home_language")]
        [DALColumn("home_language")]
        public string HomeLanguage
        {
            get { return _homeLanguage; }
            set { _homeLanguage = value; }
        }

        [DataMember]
        [DBColumn("reapply_ind")]
        [DALColumn("reapply_ind")]
        public Nullable<bool> ReApplyInd
        {
            get { return _reApply; }
            set { _reApply = value; }
        }

        [DataMember]
        [DBColumn("reapply_comment")]
        [DALColumn("reapply_comment")]
        public string ReApplyComment
        {
            get { return _reApplyComment; }
            set { _reApplyComment = value; }
        }

        [DataMember]
        [DBColumn("skipped_grade_ind")]
        [DALColumn("skipped_grade_ind")]
        public Nullable<bool> SkippedGradeInd
        {
            get { return _skippedGrade; }
            set { _skippedGrade = value; }
        }

        [DataMember]
        [DBColumn("skipped_grade_comment")]
        [DALColumn("skipped_grade_comment")]
        public string SkippedGradeComment
        {
            get { return _skippedGradeComment; }
            set { _skippedGradeComment = value; }
        }

        [DataMember]
        [DBColumn("withdrawal_ind")]
        [DALColumn("withdrawal_ind")]
        public Nullable<bool> WithdrawalInd
        {
            get { return _withdrawn; }
            set { _withdrawn = value; }
        }

        [DataMember]
        [DBColumn("withdrawal_comment")]
        [DALColumn("withdrawal_comment")]
        public string WithdrawalComment
        {
            get { return _withdrawncomment; }
            set { _withdrawncomment = value; }
        }

        [DataMember]
        [DBColumn("special_concerns_ind")]
        [DALColumn("special_concerns_ind")]
        public Nullable<bool> SpecialConcernsInd
        {
            get { return _specialConcerns; }
            set { _specialConcerns = value; }
        }

        [DataMember]
        [DBColumn("special_concerns_comment")]
        [DALColumn("special_concerns_comment")]
        public string SpecialConcernsComment
        {
            get { return _specialConcernsComment; }
            set { _specialConcernsComment = value; }
        }

        [DataMember]
        [DBColumn("edu_support_ind")]
        [DALColumn("edu_support_ind")]
        public Nullable<bool> EduSupportsInd
        {
            get { return _eduSupportnotrequire; }
            set { _eduSupportnotrequire = value; }
        }

        [DataMember]
        [DBColumn("edu_support_comment")]
        [DALColumn("edu_support_comment")]
        public string EduSupportComment
        {
            get { return _eduSupportComment; }
            set { _eduSupportComment = value; }
        }

        [DataMember]
        [Newtonsoft.Json.JsonProperty(TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Objects)]
        [DALSubInfo(typeof(sellaRel.nAdmissions.AttachmentFile))]
        public IAttachmentFile EduSupportAttachment {
            get { return _eduSupportAttachment; }
            set { _eduSupportAttachment = value; }
        }

        [DataMember]
        [DBColumn("tutoring_ind")]
        [DALColumn("tutoring_ind")]
        public Nullable<bool> TutoringInd
        {
            get { return _tutoringNeeded; }
            set { _tutoringNeeded = value; }
        }

        [DataMember]
        [DALColumn("tutoring_comment")]
        [DBColumn("tutoring_comment")]
        public string TutoringComment
        {
            get { return _tutoringComment; }
            set { _tutoringComment = value; }
        }

        [DataMember]
        [DBColumn("app_reapply_comment")]
        [DALColumn("app_reapply_comment")]
        public string AppReApplyComment
        {
            get { return _appReApllyComment; }
            set { _appReApllyComment = value; }
        }

        
        [DataMember]
        [DBColumn("app_skipped_grade_comment")]
        [DALColumn("app_skipped_grade_comment")]
        public string AppSkippedComment
        {
            get { return _appSkippedComment; }
            set { _appSkippedComment = value; }
        }

        [DataMember]
        [DBColumn("app_withdrawal_comment")]
        [DALColumn("app_withdrawal_comment")]
        public string AppWithdrawalComment
        {
            get { return _appWithdrawnComment; }
            set { _appWithdrawnComment = value; }
        }

        [DataMember]
        [DBColumn("app_special_concerns_comment")]
        [DALColumn("app_special_concerns_comment")]
        public string AppSpecConcernsComment
        {
            get { return _appSpecConcernsComment; }
            set { _appSpecConcernsComment = value; }
        }

        [DataMember]
        [DBColumn("app_edu_support_comment")]
        [DALColumn("app_edu_support_comment")]
        public string AppEduSupportComment
        {
            get { return _appEduSupportComment; }
            set { _appEduSupportComment = value; }
        }

        [DataMember]
        [DALColumn("status")]
        public Nullable<byte> Status
        {
            get { return _prospectStatus; }
            set { _prospectStatus = value; }
        }

        [DataMember]
        [DALColumn("application_request_id")]
        public Nullable<int> AppRequestId
        {
            get { return _appRequestId; }
            set { _appRequestId = value; }
        }

        [DataMember]
        [DALColumn("oa_form_id")]
        public Nullable<int> FormId
        {
            get { return _formId; }
            set { _formId = value; }
        }

        [DataMember]
        [DALColumn("onBoard_inquiry")]
        public bool OnBoardInquiry
        {
            get { return _onBoardInquiry; }
            set { _onBoardInquiry = value; }
        }

        /// <summary>
        /// Computed and read-only, so it is serialized but never set from input.
        /// </summary>
        [DataMember]
        public bool PodiumInquiry
        {
            // True only when an application request id is present and the inquiry is not flagged
            // as on-board; for example AppRequestId 7 with OnBoardInquiry false gives true, while
            // a null AppRequestId gives false whatever the flag.
            get { return (AppRequestId.HasValue && !OnBoardInquiry); }
        }

        [DataMember]
        [DALColumn("adm_current_year_ind")]
        public Nullable<bool> CurrentYearInd
        {
            get { return _currentYearInd; }
            set { _currentYearInd = value; }
        }

        [DataMember]
        [DALColumn("make_inactive_ind")]
        public Nullable<int> MakeInactiveInd
        {
            get { return _inactivateInd; }
            set { _inactivateInd = value; }
        }

        [DataMember]
        [DALColumn("active_and_enrolling_ind")]
        public Nullable<int> ActiveAndEnrollingInd
        {
            get { return _activateInd; }
            set { _activateInd = value; }
        }

        /// <summary>
        /// TypeNameHandling.Objects makes Json.NET write and read a type name, so this
        /// interface-typed property can be rebuilt as a concrete object.
        /// </summary>
        [DataMember]
        [IncludeProperty("firstname,lastname")]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(User))]
        public IUser CandidateUser
        {
            get { return _candidateUser; }
            set { _candidateUser = value; }
        }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(GradeLevel))]
        public IGradeLevel EnteringGrade
        {
            get { return _gradeLevel; }
            set { _gradeLevel = value; }
        }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(ProspectCheckList))]
        public IProspectCheckList ProspectCheckList
        {
            get { return _prospectCheckList; }
            set { _prospectCheckList = value; }
        }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(AdmissionProgram))]
        public IAdmissionProgram AdmissionProgram
        {
            get { return _admissionProgram; }
            set { _admissionProgram = value; }
        }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(ReferralType))]
        public IReferralType ReferralType
        {
            get { return _referralType; }
            set { _referralType = value; }
        }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(InquirySource))]
        public IInquirySource InquirySource
        {
            get { return _inquirySource; }
            set { _inquirySource = value; }
        }

        /// <summary>
        /// Loaded from the educational_consultant_list XML in ProspectGet and written back by
        /// GetEducationalConsultantXML on save.
        /// </summary>
        [DataMember]
        public List<User> EducationalConsultant
        {
            get { return _admissionConsultant; }
            set { _admissionConsultant = value; }
        }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(StatusType))]
        public IStatusType StatusType
        {
            get { return _prospectStatusType; }
            set { _prospectStatusType = value; }
        }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(InactiveStatusType))]
        public IInactiveStatusType InactiveStatusType
        {
            get { return _inactiveStatusType; }
            set { _inactiveStatusType = value; }
        }

        /// <summary>
        /// Built from the custom_field_list XML in ProspectGet and written back by
        /// GetCustomFieldXML; each entry's Type decides the cf_type code written on save.
        /// </summary>
        [DataMember]
        public List<CustomField> CustomFields
        {
            get { return _customField; }
            set { _customField = value; }
        }

        [DataMember]
        [Newtonsoft.Json.JsonProperty(TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Objects)]
        [DALSubInfo(typeof(sellaRel.nAdmissions.AttachmentFile))]
        public IAttachmentFile AgeVerificationAttachment
        {
            get { return _ageVerificationAttachment; }
            set { _ageVerificationAttachment = value; }
        }

        [DataMember]
        [DALColumn("family_photo_album_id")]
        public Nullable<int> FamilyPhotoAlbumId
        {
            get { return _familyPhotoAlbumId; }
            set { _familyPhotoAlbumId = value; }
        }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(AdmissionPhotoItem))]
        public AdmissionPhotoItem FamilyPhoto
        {
            get { return _familyPhoto; }
            set { _familyPhoto = value; }
        }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(AdmissionPhotoItem))]
        public AdmissionPhotoItem FamilyPhotoNew
        {
            get { return _familyPhotoNew; }
            set { _familyPhotoNew = value; }
        }

        [DataMember]
        public List<InquirySource> ProspectInquiries
        {
            get { return _inquirylist; }
            set { _inquirylist = value; }
        }

        #endregion

        /// <summary>
        /// Builds a Prospect from the provider dataset: table 0 supplies the head fields and
        /// embedded XML lists, and table 1 supplies ProspectInquiries. It then loads the album's
        /// first family photo, if an album id is set. The loggedInUserId argument is not used in
        /// the body.
        /// </summary>
        public static Prospect ProspectGet(int schoolId, int loggedInUserId, int prospectInstanceId)
        {
            Prospect p;
            // The second argument to ProspectInfoGet is passed as 0 here and in UpdateObject; the
            // dataset is disposed when the using block ends, after both tables are read.
            using (DataSet ds = ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectInfoGet(prospectInstanceId, 0))
            {
                //build the item objects
                DataTable headTable = ds.Tables[0];
                // FillType builds one Prospect from the reader; the loop below then reads each
                // head row again for columns that need special handling.
                p = cCBO.FillType<Prospect>(headTable.CreateDataReader());

                //add the ancillary records
                foreach (DataRow r in headTable.Rows)
                {
                    //for the prospect check list
                    if (!string.IsNullOrEmpty(r["admissions_officer_id"].ToString()))
                    {
                        // Created on demand so the officer can be attached even when FillType left
                        // the check list empty.
                        if (p.ProspectCheckList == null) { p.ProspectCheckList = new ProspectCheckList(); }

                        // The officer id is cast directly to int, so the column must hold an int;
                        // only id and names are filled.
                        p.ProspectCheckList.AdmOfficerUser = new User { user_id = (int)r["admissions_officer_id"],
                            firstname = r["officer_firstname"].ToString(), lastname = r["officer_lastname"].ToString() };
                    }

                    // Unlike the check above, this tests for DBNull directly before writing the
                    // shared static field.
                    if (!System.DBNull.Value.Equals(r["admissions_officer_id"]))
                        _officerId = System.Convert.ToInt32(r["admissions_officer_id"]);

                    // The column holds an XML fragment of EC elements, each with id and consultant
                    // attributes.
                    if (!string.IsNullOrEmpty(r["educational_consultant_list"].ToString()))
                    {
                        // The XmlNodeType.Element constructor parses the string as a fragment, so
                        // several top-level EC elements are accepted without a single root.
                        XmlTextReader xmlFile = new XmlTextReader(r["educational_consultant_list"].ToString(), XmlNodeType.Element, null);
                        // The list is replaced, not appended to, so with several head rows the
                        // last row that has consultants wins.
                        p.EducationalConsultant = new List<User>();

                        while (xmlFile.Read())
                        {
                            // Only EC start elements with attributes become users; end tags and
                            // text nodes are skipped. The consultant attribute is stored as
                            // firstname.
                            if (xmlFile.Name == "EC" && xmlFile.NodeType == XmlNodeType.Element && xmlFile.AttributeCount > 0)
                            {
                                User u = new User { user_id = System.Convert.ToInt32(xmlFile.GetAttribute("id").ToString()),
                                    firstname = xmlFile.GetAttribute("consultant") };
                                p.EducationalConsultant.Add(u);
                            }
                        }
                    }

                    //build the custom fields xml
                    if (!string.IsNullOrEmpty(r["custom_field_list"].ToString()))
                    {
                        // Each cf element can describe up to 18 fields: the three type codes below
                        // times the numbers 1 to 6.
                        XmlTextReader xmlFile = new XmlTextReader(r["custom_field_list"].ToString(), XmlNodeType.Element, null);

                        p.CustomFields = new List<CustomField>();
                        string value = null;
                        // id is declared outside the loops, so an element with no id attribute
                        // reuses the last id read.
                        int id = 0;
                        // Type codes tried in this order; each maps to a FormField kind in the
                        // switch below.
                        List<string> fieldType = new List<string> { "vc", "dt", "in" };
                        while (xmlFile.Read())
                        {
                            //read the custom fields
                            if (xmlFile.Name == "cf" && xmlFile.NodeType == XmlNodeType.Element && xmlFile.AttributeCount > 0)
                            {
                                // For every cf element all 18 attribute combinations are probed,
                                // and a field is created only where a name attribute exists.
                                foreach (string ft in fieldType)
                                {
                                    //build the custom field
                                    string counter = null;
                                    for (int i = 1; i <= 6; i++)
                                    {
                                        // For example ft "dt" and i 2 give counter "dt2", so the
                                        // name is read from adfl_dt2, the value from adf_dt2 and
                                        // the ordinal from adf_dt2_ordinal.
                                        counter = ft + i.ToString(CultureInfo.InvariantCulture);

                                        // GetAttribute returns null when the attribute is absent,
                                        // which is what decides whether a field exists.
                                        string adfl = xmlFile.GetAttribute("adfl_" + counter);
                                        if (adfl != null)
                                        {
                                            value = adfl.ToString(CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            value = null;
                                        }

                                        if (value != null)
                                        {
                                            string xmlFileValue = xmlFile.GetAttribute("id");
                                            if (xmlFileValue != null)
                                                id = Convert.ToInt32(xmlFileValue);

                                            CustomField cf = new CustomField();
                                            cf.Name = value;
                                            cf.Id = id;
                                            // Fields read here are always marked published.
                                            cf.Published = true;

                                            // Ordinal stays at its default when the attribute is
                                            // missing.
                                            string tmpvar = xmlFile.GetAttribute("adf_" + counter + "_ordinal");
                                            if (tmpvar != null)
                                                cf.Ordinal = Convert.ToInt32(tmpvar);

                                            switch (ft)
                                            {
                                                case "vc":
                                                    cf.Type = FormField.Textbox;
                                                    break;
                                                case "dt":
                                                    cf.Type = FormField.DatePicker;
                                                    break;
                                                case "in":
                                                    cf.Type = FormField.Dropdown;
                                                    break;
                                            }

                                            string valueToGet = xmlFile.GetAttribute("adf_" + counter);
                                            // Date values are parsed and then reformatted as a
                                            // short date in the current culture; if parsing fails,
                                            // formatDt keeps DateTime's default value and that is
                                            // what gets formatted.
                                            DateTime formatDt = new DateTime();
                                            if (valueToGet != null)
                                            {
                                                if (ft == "dt")
                                                {
                                                    DateTime.TryParse(valueToGet.ToString(), out formatDt);
                                                }
                                                // Text and number values are copied as read; a field
                                                // with no adf_ attribute keeps a null Value.
                                                if (!System.DBNull.Value.Equals(valueToGet))
                                                    cf.Value = ft == "dt" ? formatDt.ToShortDateString() : valueToGet.ToString();
                                            }

                                            p.CustomFields.Add(cf);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Runs for every head row so later code and callers can rely on these
                    // sub-objects being non-null.
                    if (p.ProspectCheckList == null) { p.ProspectCheckList = new ProspectCheckList(); }

                    //try to make sure there's an object for these
                    if (p.ProspectCheckList.AdmOfficerUser == null)
                    {
                    // An empty User, so callers can read AdmOfficerUser.user_id without a null
                    // check.
                    p.ProspectCheckList.AdmOfficerUser = new User {  };
                    }

                    if (p.InactiveStatusType == null)
                    {
                        p.InactiveStatusType = new InactiveStatusType();
                    }

                    if (p.StatusType == null)
                    {
                        p.StatusType = new StatusType();
                    }

                    // Both the name and path columns must be non-null before either is copied onto
                    // the attachment object.
                    if (!System.DBNull.Value.Equals(r["edu_support_attachment"]) && !System.DBNull.Value.Equals(r["edu_support_attachment_path"]))
                    {
                        p.EduSupportAttachment.Attachment = r["edu_support_attachment"].ToString();
                        p.EduSupportAttachment.Path = r["edu_support_attachment_path"].ToString();
                    }

                    // Same rule as above for the age verification attachment: name and path are
                    // copied only as a pair.
                    if (!System.DBNull.Value.Equals(r["age_verification_attachment"]) && !System.DBNull.Value.Equals(r["age_verification_attachment_path"]))
                    {
                        p.AgeVerificationAttachment.Attachment = r["age_verification_attachment"].ToString();
                        p.AgeVerificationAttachment.Path = r["age_verification_attachment_path"].ToString();
                    }

                }

                //Rest of the MultiTable calls
                p.ProspectInquiries = cCBO.FillList<InquirySource>(ds.Tables[1].CreateDataReader());

            }   // end dataset using

            // get family photo
            if (p.FamilyPhotoAlbumId.HasValue)
            {
                // Reads the album's files; only the first one becomes FamilyPhoto, and any others
                // are ignored.
                List<PhotoItem> familyPhotos = PhotoItem.PhotoAlbumFilesGet(schoolId, p.FamilyPhotoAlbumId.Value, cNull.NullInteger, false);
                if (familyPhotos != null && familyPhotos.Count > 0)
                {
                    // Serializing to JSON and back converts the PhotoItem into an
                    // AdmissionPhotoItem by copying the properties whose names match.
                    var familyPhotosStr = JsonConvert.SerializeObject(familyPhotos[0]);
                    p.FamilyPhoto = JsonConvert.DeserializeObject<AdmissionPhotoItem>(familyPhotosStr);
                }
            }

            // The family photo is looked up after the dataset is disposed, because it needs a
            // separate provider call.
            return p;

        }

        #region SAVE -- VALIDATION -- UPDATE PROCESSING

        /// <summary>
        /// Checks shared by new and existing records: an entering year string and an entering grade
        /// object are both required.
        /// </summary>
        protected void CommonValidation()
        {
            // IsNullOrEmpty rejects null and "" but accepts whitespace.
            if (string.IsNullOrEmpty(EnteringYear))
            {
                throw new cBLException("Entering Year is required.", ExceptionCode.MissingArgument);
            }

            if (EnteringGrade == null)
            {
                throw new cBLException("Entering Grade is required.", ExceptionCode.MissingArgument);
            }
        }

        /// <summary>
        /// For an existing record the key must be present and at least 1, and then the common
        /// checks run; a null or 0 id throws BadArgument before those checks.
        /// </summary>
        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            if (!ProspectInstanceId.HasValue || ProspectInstanceId.Value < 1)
            {
                throw new cBLException("ProspectInstanceId must be not null and greater than zero.", ExceptionCode.BadArgument);
            }

            CommonValidation();
        }


        /// <summary>
        /// A new record has no key yet, so only the common checks apply.
        /// </summary>
        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            CommonValidation();
        }

        /// <summary>
        /// Saves the prospect and its side effects in a fixed order. Empty sub-objects are created
        /// first and attachment names are prefixed, so the saved row carries the final names. The
        /// prior officer is read before saving so a change can be detected, and the record is then
        /// saved. Photos and attachment files are handled only after the record is saved.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            // Logs the update action for this school and user before any work is done.
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "Prospect.UpdateObject", clEnum.cEnum.ActionType.Update);

            // Set before ManageAttachment runs, because that method reads
            // last_modify_user_id.Value.
            last_modify_user_id = loggedInUserId;

            //ensure these for the proc calls
            if (ReferralType == null)
            {
                // The save call reads values from these sub-objects, so empty instances stand in
                // for missing ones.
                ReferralType = new ReferralType();
            }

            if (this.InquirySource == null)
            {
                this.InquirySource = new InquirySource();
            }

            if (this.AdmissionProgram == null)
            {
                this.AdmissionProgram = new AdmissionProgram();
            }

            if (this.ProspectCheckList == null)
            {
                this.ProspectCheckList = new ProspectCheckList();
            }

            // Needed by the officer comparison after the save, which reads AdmOfficerUser.user_id.
            if (this.ProspectCheckList.AdmOfficerUser == null)
            {
                this.ProspectCheckList.AdmOfficerUser = new User();
            }

            if (this.InactiveStatusType == null)
            {
                this.InactiveStatusType = new InactiveStatusType();
            }

            // Renames must happen before ProspectInfoSave so the stored attachment names match the
            // files moved later by ManageAttachment.
            ManageAttachmentFilename(this.EduSupportAttachment);
            ManageAttachmentFilename(this.AgeVerificationAttachment);

            // Stays 0 for a new record or when the prior row has no officer, so any assigned
            // officer then counts as a change.
            int previousOfficerId = 0;
            // A lifted comparison: a null ProspectInstanceId compares as false, so no prior row is
            // read.
            if (this.ProspectInstanceId > 0)
            {
                // Re-reads the stored row before saving, because after the save it would already
                // show the new officer.
                using (DataSet prior = ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(school_id.Value)).ProspectInfoGet(this.ProspectInstanceId.Value, 0))
                {
                    // Guards against a missing table, no rows, or a null officer column before
                    // converting.
                    if (prior.Tables.Count > 0 && prior.Tables[0].Rows.Count > 0 && !System.DBNull.Value.Equals(prior.Tables[0].Rows[0]["admissions_officer_id"]))
                        previousOfficerId = System.Convert.ToInt32(prior.Tables[0].Rows[0]["admissions_officer_id"]);
                }
            }

            ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(school_id.Value)).ProspectInfoSave(this, GetEducationalConsultantXML(), GetCustomFieldXML());

            // Both comparisons are lifted, so a null id or a null or zero officer id skips the
            // notification.
            if (this.ProspectInstanceId > 0 && this.ProspectCheckList.AdmOfficerUser.user_id > 0)
            {
                // For example a prior officer of 12 with a new officer of 15 queues a
                // notification; saving again with 15 does not.
                if (this.ProspectCheckList.AdmOfficerUser.user_id != previousOfficerId)
                {
                    // Queued only after the save succeeds.
                    QueueNotification(this.ProspectInstanceId, this.school_id);
                }
            }

            // save facmily photo
            if (this.FamilyPhoto != null || this.FamilyPhotoNew != null)
            {
                // Either photo alone is enough to enter; ProcessSinglePhoto decides whether
                // anything is actually saved.
                ProcessSinglePhoto(loggedInUserId, this.FamilyPhoto, this.FamilyPhotoNew);
            }

            //manage attachments
            ManageAttachment(this.EduSupportAttachment, @"admissions\edusupport");
            // The relative folder for each attachment kind; the files are deleted or moved only
            // after the record is saved.
            ManageAttachment(this.AgeVerificationAttachment, @"admissions\ageverification");

            // Returns the record key; .Value throws if it is still null at this point.
            return this.ProspectInstanceId.Value;
        }

        /// <summary>
        /// Builds the consultant list for the save call: a null list gives null, an empty list
        /// gives an EC element with no children, and two consultants give two i children. Each i
        /// carries a consultant_user_id attribute.
        /// </summary>
        private string GetEducationalConsultantXML()
        {
            XElement educationalConsultantListXml = new XElement("EC");

            if (this.EducationalConsultant != null)
            {
                XElement i;

                foreach (var ec in this.EducationalConsultant)
                {
                    i = new XElement("i");
                    // Every consultant must have a user_id, since .Value throws on null; the id is
                    // written in invariant culture.
                    i.SetAttributeValue("consultant_user_id", ec.user_id.Value.ToString(CultureInfo.InvariantCulture));
                    educationalConsultantListXml.Add(i);
                }

                return educationalConsultantListXml.ToString();
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Builds the CF element for the save call, with one i child per custom field. Each child
        /// carries adf_id, ordinal, a cf_type code and a cf_save value; a null list gives null.
        /// </summary>
        private string GetCustomFieldXML()
        {
            XElement customfieldlistxml = new XElement("CF");
            XElement customfield;
            // dt starts at DateTime's default and is shared across all fields in the loop.
            DateTime? dt = null;
            DateTime dtnull = new DateTime();
            dt = dtnull;

            if (this.CustomFields != null)
            {
                foreach (var cf in this.CustomFields)
                {
                    customfield = new XElement("i");
                    // Id and ordinal are written in invariant culture, so the digits do not depend
                    // on the server's locale.
                    customfield.SetAttributeValue("adf_id", cf.Id.ToString(CultureInfo.InvariantCulture));
                    customfield.SetAttributeValue("ordinal", cf.Ordinal.ToString(CultureInfo.InvariantCulture));

                    // Maps each FormField kind back to the same vc, dt and in codes that
                    // ProspectGet reads.
                    switch (cf.Type)
                    {
                        case FormField.Textbox:
                            customfield.SetAttributeValue("cf_type", "vc");
                            break;
                        case FormField.DatePicker:
                            customfield.SetAttributeValue("cf_type", "dt");
                            // Convert.ToDateTime parses the short date produced by ProspectGet,
                            // using the current culture.
                            if (cf.Value != null)
                                dt = Convert.ToDateTime(cf.Value);
                            break;
                        case FormField.Dropdown:
                            customfield.SetAttributeValue("cf_type", "in");
                            break;
                    }

                    // A null Value is saved as an empty cf_save attribute, not left out.
                    if (cf.Value != null)
                    {
                        if (customfield.Attribute("cf_type").Value == "dt")
                        {
                            // Dates are written in the invariant month/day/year format with a time
                            // part, whatever the display format was.
                            customfield.SetAttributeValue("cf_save", dt.Value.ToString(CultureInfo.InvariantCulture));
                        }
                        else
                            customfield.SetAttributeValue("cf_save", cf.Value.ToString());
                    }
                    else
                    {
                        customfield.SetAttributeValue("cf_save", "");
                    }

                    customfieldlistxml.Add(customfield);
                }

                // The whole CF element is returned as an XML string for the provider.
                return customfieldlistxml.ToString();
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        /// Handles the family photo in two parts: a new photo is resized and described, and the
        /// current photo is flagged for deletion when it is being replaced. Both go into one XML
        /// batch that is sent to the provider. A save happens only when there is a new photo or the
        /// current one is marked for deletion.
        /// </summary>
        public void ProcessSinglePhoto(int loggedInUserId, AdmissionPhotoItem currentPhoto, AdmissionPhotoItem newPhoto)
        {
            // Limits passed to ProcessImage for the large image; the thumbnail limits are passed
            // inline as 80 and 80.
            const int _lgMaxWidth = 960;
            const int _lgMaxHeight = 960;

            // Source and target folder for image processing both come from this app setting, so
            // the uploaded file must already sit there.
            string completePhysicalPath = System.Configuration.ConfigurationManager.AppSettings["pdTempPhysicalPath"];
            bool doSave = false;
            List<PhotoItem> photos = new List<PhotoItem>();
            // fu is constructed with the same photos list that is filled below.
            FileUtility fu = new FileUtility(this.school_id.Value, loggedInUserId, photos);

            //try to upload the new photo and generate the large and thumb using the original
            cFile utilFile = new cFile(this.school_id.Value, loggedInUserId);
            // A new photo counts only if it is not flagged for deletion and has an uploaded file
            // name in large_filename.
            bool savingFamPhoto = newPhoto != null && newPhoto.DeleteInd == false && !string.IsNullOrEmpty(newPhoto.large_filename);
            if (savingFamPhoto == true)
            {
                // Added first, so in BuildFileXml it gets pk 1 and the current photo, if any, gets
                // pk 2.
                photos.Add(newPhoto);
                // save in the Title field of photoItem. We add prefix to title field in UploadAdmissionWorkFile
                newPhoto.title = newPhoto.original_filename;
                // there is no Original file. save LargePhoto in Original file field
                newPhoto.original_filename = newPhoto.large_filename;
                // For example large_filename "abc.jpg" with original_filename "family.jpg" ends
                // with title "family.jpg", original "abc.jpg", large "large_abc.jpg" and thumb
                // "thumb_abc.jpg".
                newPhoto.large_filename = "large_" + newPhoto.original_filename;
                newPhoto.thumb_filename = "thumb_" + newPhoto.original_filename;

                // Produces the large and thumbnail files from the renamed original in the temp
                // folder; the returned sizes fill the metadata below.
                cProcessedFile cproFile = cImage.ProcessImage(completePhysicalPath, newPhoto.original_filename,
                                          completePhysicalPath, newPhoto.large_filename,
                                          _lgMaxWidth, _lgMaxHeight, false, "", -1, -1, true, newPhoto.thumb_filename, 80, 80);

                // One extension, taken from the large file, is used for the original, large and
                // thumbnail entries.
                string extension = utilFile.GetExtension(completePhysicalPath + newPhoto.large_filename);
                newPhoto.original_height = cproFile.SavedOriginalHeight;
                newPhoto.original_width = cproFile.SavedOriginalWidth;
                newPhoto.original_extension = extension;
                newPhoto.large_extension = extension;
                newPhoto.large_width = cproFile.SavedWidth;
                newPhoto.large_height = cproFile.SavedHeight;
                newPhoto.thumb_width = cproFile.SavedThumbWidth;
                newPhoto.thumb_height = cproFile.SavedThumbHeight;

                doSave = true;
            }

            // Only a stored photo, with photo_id above 0, is sent, whether it is being replaced or
            // removed.
            if (currentPhoto != null)
                if (currentPhoto.photo_id > 0)
                {
                    photos.Add(currentPhoto);

                    // A successful new upload always marks the existing photo for deletion, since
                    // the album keeps one family photo.
                    if (savingFamPhoto == true)
                    {
                        currentPhoto.DeleteInd = true;
                    }

                    // A delete flag set by the caller also triggers a save when no new photo is
                    // given.
                    if (currentPhoto.DeleteInd == true)
                        doSave = true;
                }

            // When nothing changed, no provider call is made and FamilyPhotoAlbumId keeps its
            // value.
            if (doSave == true)
            {
                // The provider returns the album in table 0 and the album's photos in table 1.
                var dataset = ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(this.school_id.Value)).ProspectFamilyPhotoSave(this, BuildFileXml(photos), loggedInUserId);
                // Fewer than two tables leaves the album id unchanged and skips the file step.
                if (dataset != null && dataset.Tables.Count > 1)
                {
                    // Stores the album id from the first row, which a later ProspectGet needs to
                    // find the photo.
                    this.FamilyPhotoAlbumId = (int)dataset.Tables[0].Rows[0]["album_id"];

                    // get new photos in album
                    cList<PhotoItem> photosInFolder = cCBO.FillList<PhotoItem>(dataset.Tables[1].CreateDataReader());
                    // Receives the album's photos as read from table 1 of the save result.
                    fu.ManagePhotoFiles(photosInFolder, "photo");
                }

            }
        }

        #region Helper Function for Update

        /// <summary>
        /// Writes one File element per photo inside a Files root. pk counts from 1 in list order,
        /// cover_ind is 1 on every entry, and delete comes from DeleteInd.
        /// </summary>
        private string BuildFileXml(List<PhotoItem> photos)
        {
            int i = 0;
            StringBuilder xml = new StringBuilder("");
            XmlWriter xt = null;
            // OmitXmlDeclaration keeps WriteStartDocument from emitting a declaration, so the
            // string starts with the Files element.
            XmlWriterSettings xs = new XmlWriterSettings()
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };
            // Writes into the StringBuilder; the output is complete only after Close flushes it
            // below.
            xt = XmlWriter.Create(xml, xs);
            xt.WriteStartDocument();
            xt.WriteStartElement("Files");

            // Each item is cast to AdmissionPhotoItem, so the list may only hold that type;
            // ProcessSinglePhoto adds only such items.
            foreach (AdmissionPhotoItem p in photos)
            {
                i += 1;
                xt.WriteStartElement("File");
                // For example two photos give pk "1" and "2".
                xt.WriteAttributeString("pk", i.ToString());
                xt.WriteAttributeString("sort", p.sort.ToString());
                xt.WriteAttributeString("ft", "1");
                xt.WriteAttributeString("id", p.photo_id.ToString());
                xt.WriteAttributeString("s_filename", p.large_filename);
                xt.WriteAttributeString("s_ext", '.'+p.large_extension);
                xt.WriteAttributeString("s_changed", "0");
                xt.WriteAttributeString("s_width", p.large_width.ToString());
                xt.WriteAttributeString("s_height", p.large_height.ToString());
                xt.WriteAttributeString("t_filename", p.thumb_filename);
                xt.WriteAttributeString("t_width", p.thumb_width.ToString());
                xt.WriteAttributeString("t_height", p.thumb_height.ToString());
                // The thumbnail extension also comes from large_extension, matching the single
                // extension set in ProcessSinglePhoto.
                xt.WriteAttributeString("t_ext", '.' + p.large_extension);
                xt.WriteAttributeString("t_changed", "0");
                xt.WriteAttributeString("title", p.title);
                xt.WriteAttributeString("cover_ind", "1");
                xt.WriteAttributeString("processing_status", "0");

                // A replaced or removed photo is sent with delete "1"; a kept or new photo is sent
                // with "0".
                if (p.DeleteInd)
                {
                    xt.WriteAttributeString("delete", "1");
                }
                else
                {
                    xt.WriteAttributeString("delete", "0");
                }
                // delete_apl is written as "1" on every entry, whatever DeleteInd is.
                xt.WriteAttributeString("delete_apl", "1");
                xt.WriteEndElement();
            }
             
            xt.WriteEndElement();
            xt.WriteEndDocument();
            // Close flushes the buffered writer; reading the StringBuilder before this could
            // return partial XML.
            xt.Close();
            return xml.ToString();
        }

        #endregion

        /// <summary>
        /// Queues a notification for one prospect; UpdateObject calls it only when the assigned
        /// officer changes.
        /// </summary>
        protected static void QueueNotification(Nullable<int> ProspectInstanceId, Nullable<int> schoolId)
        {
            // Builds the detail XML by concatenation, for example a prospect id of 42 gives
            // pk="42"; a null id gives pk="".
            StringBuilder notifDetail = new StringBuilder("<notif_details><notif_detail pk=\"");
            notifDetail.Append(ProspectInstanceId.ToString());
            notifDetail.Append("\" rmv=\"0\" type=\"3\" date=\"");
            // The date uses the server's current culture short date format.
            notifDetail.Append(System.DateTime.Now.ToShortDateString());
            notifDetail.Append("\"></notif_detail></notif_details>");

            // The context label and value are both 0, so the message carries its target only in
            // MessageXML.
            sellaRel.nNotification.cNotificationMessage message = new sellaRel.nNotification.cNotificationMessage()
            {
                school_id = schoolId,
                ActionID = 60,  // PendingAction
                MessageXML = notifDetail.ToString(),
                ContextLabelID = 0,
                ContextValue = 0
            };

            // Only queues the message; delivery happens elsewhere.
            message.NotificationMessageQueueSave();
        }

        /// <summary>
        /// Applies the file side of an attachment change in filePath. It first deletes the file
        /// named in AttachmentRemove, then moves the temp upload to its final name. A replacement
        /// does both steps, in that order.
        /// </summary>
        private void ManageAttachment(IAttachmentFile file, string filePath)
        {
            // Nothing happens unless there is a file to remove or a temp upload to move.
            if (file != null && (!string.IsNullOrEmpty(file.AttachmentRemove) || !string.IsNullOrEmpty(file.AttachmentTemp)))
            {
                // Uses last_modify_user_id.Value, which UpdateObject sets before calling this
                // method.
                FileUtility fileutil = new FileUtility(this.school_id.Value, last_modify_user_id.Value, null);

                // Runs before the move, so a replacement that keeps the same final name is not
                // deleted after it is placed.
                if (!string.IsNullOrEmpty(file.AttachmentRemove))
                {
                    fileutil.fileFuncs.DeleteFile(filePath, file.AttachmentRemove);
                }

                // Needs both names; ManageAttachmentFilename has already cleared Attachment on a
                // pure removal, so no move happens then.
                if (!string.IsNullOrEmpty(file.Attachment) && !string.IsNullOrEmpty(file.AttachmentTemp))
                {
                    fileutil.fileFuncs.MoveToFtpImages(file.AttachmentTemp, file.Attachment, filePath);
                }
            }
        }

        /// <summary>
        /// Adjusts the stored name before saving: a new upload gets the record id as a prefix, and
        /// a removal with no new upload clears the name.
        /// </summary>
        private void ManageAttachmentFilename(IAttachmentFile file)
        {
            if (file != null)
            {
                // A new upload needs both a temp file and a target name; otherwise only the
                // removal branch can apply.
                if (!string.IsNullOrEmpty(file.AttachmentTemp) && !string.IsNullOrEmpty(file.Attachment))
                {
                    // For example id 42 turns "report.pdf" into "42_report.pdf", while
                    // "42_report.pdf" is left as is, so repeated saves do not stack prefixes; a
                    // null id gives the prefix "_".
                    if (!file.Attachment.StartsWith(this.ProspectInstanceId.ToString() + "_", StringComparison.Ordinal))
                        file.Attachment = this.ProspectInstanceId.ToString() + "_" + file.Attachment;
                }
                else if (!string.IsNullOrEmpty(file.AttachmentRemove))
                {
                    // Clearing the name makes the saved record drop the attachment;
                    // ManageAttachment deletes the file itself afterwards.
                    file.Attachment = null;
                }
            }
        }

        #endregion
    }
}
