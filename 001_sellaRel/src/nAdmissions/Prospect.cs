/*
 * Loads, validates and saves an admissions prospect record through the school's admissions data
 * provider. ProspectGet fills the object from the first table of a provider data set, parses
 * XML-packed consultant and custom-field columns, puts blank placeholder objects where sub-objects
 * are missing, and copies the album's first photo into FamilyPhoto. On save, the validation
 * overrides require an entering year and grade. UpdateObject then fills placeholders, prefixes
 * attachment names, reads the stored officer, saves with XML built from the consultant and
 * custom-field lists, and queues a notification when the officer changed. After that it processes
 * the family photo and moves or deletes attachment files. The static _officerId is shared by every
 * instance and is written only by ProspectGet.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Linq;

using sellaRel;
using sellaRel.nMedia;
using sellaRel.nNotification;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nBusObjInterfaces.nInquiry;
using quateBex.nBusObjInterfaces.nNotification;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nDalInterfaces;
using sellaRel.nUserManagement;
using sellaRel.nAdmissions;
using sellaRel.nInquiry;
using sellaRel.nSchoolInfo;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using clFileUtils.nLocal;

using sellaRel.nTools;
using sellaRel.nBlExceptions;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// The KnownType list lets the data contract serializer handle the concrete classes that sit
    /// behind the interface-typed members, which it cannot resolve from the declared interface
    /// types alone.
    /// </summary>
    [DataContract(Namespace = "")]
    [KnownType(typeof(GradeLevel))]
    [KnownType(typeof(AdmissionProgram))]
    [KnownType(typeof(ReferralType))]
    [KnownType(typeof(AttachmentFile))]
    [KnownType(typeof(User))]
    [KnownType(typeof(InquirySource))]
    [KnownType(typeof(StatusType))]
    [KnownType(typeof(InactiveStatusType))]
    [KnownType(typeof(AdmissionPhotoItem))]
    public class Prospect : BaseObj, IProspect
    {
        /// <summary>
        /// Only sets a flag inherited from BaseObj; every property starts at its default, so
        /// sub-objects stay null until ProspectGet or UpdateObject fills them.
        /// </summary>
        public Prospect()
        {
            _useFieldsToNull = true;
        }

        [DataMember()]
        [DALColumn("prospect_instance_id")]
        public Nullable<int> ProspectInstanceId { get; set; }

        [DataMember]
        [DALColumn("keep_private")]
        public Nullable<bool> KeepPrivate { get; set; }

        [DataMember]
        public Nullable<bool> International { get; set; }

        [DataMember]
        [DALColumn("l20_form")]
        public Nullable<bool> I20Form { get; set; }

        [DataMember]
        [DALColumn("financial_aid")]
        public Nullable<bool> FinancialAid { get; set; }

        [DataMember]
        [DALColumn("comment")]
        public string Comment { get; set; }

        [DataMember]
        [DALColumn("entering_year")]
        public string EnteringYear { get; set; }

        [DataMember]
        [DALColumn("referral_text")]
        public string ReferralText { get; set; }

        [DataMember]
        [DBColumn("home_language")]
        [DALColumn("home_language")]
        public string HomeLanguage { get; set; }

        [DataMember]
        [DALColumn("reapply_ind")]
        [DBColumn("reapply_ind")]
        public Nullable<bool> ReApplyInd { get; set; }

        [DataMember]
        [DALColumn("reapply_comment")]
        [DBColumn("reapply_comment")]
        public string ReApplyComment { get; set; }

        [DataMember]
        [DBColumn("skipped_grade_ind")]
        [DALColumn("skipped_grade_ind")]
        public Nullable<bool> SkippedGradeInd { get; set; }

        [DataMember]
        [DBColumn("skipped_grade_comment")]
        [DALColumn("skipped_grade_comment")]
        public string SkippedGradeComment { get; set; }

        [DataMember]
        [DALColumn("withdrawal_ind")]
        [DBColumn("withdrawal_ind")]
        public Nullable<bool> WithdrawalInd { get; set; }

        [DataMember]
        [DALColumn("withdrawal_comment")]
        [DBColumn("withdrawal_comment")]
        public string WithdrawalComment { get; set; }

        [DataMember]
        [DALColumn("special_concerns_ind")]
        [DBColumn("special_concerns_ind")]
        public Nullable<bool> SpecialConcernsInd { get; set; }

        [DataMember]
        [DBColumn("special_concerns_comment")]
        [DALColumn("special_concerns_comment")]
        public string SpecialConcernsComment { get; set; }

        [DataMember]
        [DBColumn("edu_support_ind")]
        [DALColumn("edu_support_ind")]
        public Nullable<bool> EduSupportsInd { get; set; }

        [DataMember]
        [DBColumn("edu_support_comment")]
        [DALColumn("edu_support_comment")]
        public string EduSupportComment { get; set; }

        /// <summary>
        /// TypeNameHandling.Auto makes Json.NET write a $type entry when the runtime type differs
        /// from the declared interface, so this and the other interface-typed members can be
        /// deserialized back to their concrete classes.
        /// </summary>
        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        [DALSubInfo(typeof(AttachmentFile))]
        public IAttachmentFile EduSupportAttachment { get; set; }

        [DataMember]
        [DBColumn("tutoring_ind")]
        [DALColumn("tutoring_ind")]
        public Nullable<bool> TutoringInd { get; set; }

        [DataMember]
        [DALColumn("tutoring_comment")]
        [DBColumn("tutoring_comment")]
        public string TutoringComment { get; set; }

        [DALColumn("app_reapply_comment")]
        [DataMember]
        [DBColumn("app_reapply_comment")]
        public string AppReApplyComment { get; set; }

        [DALColumn("app_skipped_grade_comment")]
        [DataMember]
        [DBColumn("app_skipped_grade_comment")]
        public string AppSkippedComment { get; set; }

        [DataMember]
        [DALColumn("app_withdrawal_comment")]
        [DBColumn("app_withdrawal_comment")]
        public string AppWithdrawalComment { get; set; }

        [DataMember]
        [DBColumn("app_special_concerns_comment")]
        [DALColumn("app_special_concerns_comment")]
        public string AppSpecConcernsComment { get; set; }

        [DataMember]
        [DBColumn("app_edu_support_comment")]
        [DALColumn("app_edu_support_comment")]
        public string AppEduSupportComment { get; set; }

        [DataMember]
        [DALColumn("status")]
        public Nullable<byte> Status { get; set; }

        [DataMember]
        [DALColumn("application_request_id")]
        public Nullable<int> AppRequestId { get; set; }

        [DataMember]
        [DALColumn("oa_form_id")]
        public Nullable<int> FormId { get; set; }

        [DataMember]
        [DALColumn("onBoard_inquiry")]
        public bool OnBoardInquiry{ get; set; }

        /// <summary>
        /// Derived and read-only, so it has no column mapping. For example, AppRequestId = 7 with
        /// OnBoardInquiry = false gives true, while OnBoardInquiry = true or a null AppRequestId
        /// gives false.
        /// </summary>
        [DataMember]
        public bool PodiumInquiry
        {
            get
            {
                return AppRequestId.HasValue && !OnBoardInquiry;
            }
        }

        [DataMember]
        [DALColumn("adm_current_year_ind")]
        public Nullable<bool> CurrentYearInd { get; set; }

        [DALColumn("make_inactive_ind")]
        [DataMember]
        public Nullable<int> MakeInactiveInd { get; set; }

        [DALColumn("active_and_enrolling_ind")]
        [DataMember]
        public Nullable<int> ActiveAndEnrollingInd { get; set; }

        [DataMember]
        [DALSubInfo(typeof(User))]
        [IncludeProperty("firstname,lastname")]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public IUser CandidateUser { get; set; }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        [DALSubInfo(typeof(GradeLevel))]
        public IGradeLevel EnteringGrade { get; set; }

        [DataMember]
        [DALSubInfo(typeof(ProspectCheckList))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public IProspectCheckList ProspectCheckList{ get; set; }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        [DALSubInfo(typeof(AdmissionProgram))]
        public IAdmissionProgram AdmissionProgram { get; set; }

        [DALSubInfo(typeof(ReferralType))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        [DataMember]
        public IReferralType ReferralType { get; set; }

        [DataMember]
        [DALSubInfo(typeof(InquirySource))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public IInquirySource InquirySource { get; set; }

        /// <summary>
        /// Has no column attribute. ProspectGet fills it from the educational_consultant_list XML
        /// column, and GetEducationalConsultantXML turns it back into XML for the save call.
        /// </summary>
        [DataMember]
        public List<User> EducationalConsultant { get; set; }

        [DataMember]
        [DALSubInfo(typeof(StatusType))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public IStatusType StatusType { get; set; }

        [DataMember]
        [DALSubInfo(typeof(InactiveStatusType))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public IInactiveStatusType InactiveStatusType { get; set; }

        /// <summary>
        /// Filled by ProspectGet from the custom_field_list XML and written back by
        /// GetCustomFieldXML; there is no direct column mapping.
        /// </summary>
        [DataMember]
        public List<CustomField> CustomFields { get; set; }

        [DataMember]
        [DALSubInfo(typeof(AttachmentFile))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public IAttachmentFile AgeVerificationAttachment { get; set; }

        [DataMember]
        [DALColumn("family_photo_album_id")]
        public Nullable<int> FamilyPhotoAlbumId { get; set; }

        /// <summary>
        /// FamilyPhoto is the photo already stored in the album, and FamilyPhotoNew is an uploaded
        /// replacement; ProcessSinglePhoto weighs the two against each other.
        /// </summary>
        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        [DALSubInfo(typeof(AdmissionPhotoItem))]
        public AdmissionPhotoItem FamilyPhoto { get; set; }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        [DALSubInfo(typeof(AdmissionPhotoItem))]
        public AdmissionPhotoItem FamilyPhotoNew { get; set; }

        /// <summary>
        /// Filled from the second table of the ProspectInfoGet data set, one InquirySource per row.
        /// </summary>
        [DataMember]
        public List<InquirySource> ProspectInquiries { get; set; }

        /// <summary>
        /// Returns the prospect with its sub-objects made non-null, so callers can read
        /// ProspectCheckList.AdmOfficerUser, StatusType and InactiveStatusType without checks. The
        /// zero passed to ProspectInfoGet is the same value UpdateObject uses when it reads the
        /// previous officer.
        /// </summary>
        public static Prospect ProspectGet(int schoolId, int loggedInUserId, int prospectInstanceId)
        {
            Prospect prosp;
            using (DataSet ds = ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectInfoGet(prospectInstanceId, 0))
            {
                DataTable dt_prospect = ds.Tables[0];
                // Maps the columns of table 0 onto a new Prospect through the DAL column and
                // sub-info attributes; the row loop below then adds what that mapping does not
                // cover.
                prosp = cCBO.FillType<Prospect>(dt_prospect.CreateDataReader());

                // Every pass writes into the same prosp object, so if table 0 holds several rows,
                // each later row overwrites the lists and officer set by the earlier ones.
                foreach (DataRow dr in dt_prospect.Rows)
                {
                    // The officer is stored on the checklist, so the checklist is created first
                    // when the fill step left it null.
                    if (!string.IsNullOrEmpty(dr["admissions_officer_id"].ToString()))
                    {
                        if (prosp.ProspectCheckList == null)
                        {
                            ProspectCheckList check_list = new ProspectCheckList();
                            prosp.ProspectCheckList = check_list;
                        }
                        User adm_officer = new User { user_id = (int)dr["admissions_officer_id"], firstname = dr["officer_firstname"].ToString(), lastname = dr["officer_lastname"].ToString() }; //just for display purposes
                        prosp.ProspectCheckList.AdmOfficerUser = adm_officer;
                    }
                    // Tests DBNull rather than the string form, and leaves _officerId unchanged
                    // when the column is null, so a prospect without an officer keeps the value
                    // from the last prospect that had one.
                    if (!DBNull.Value.Equals(dr["admissions_officer_id"]))
                    {
                        _officerId = Convert.ToInt32(dr["admissions_officer_id"]);
                    }
                    
                    if (!string.IsNullOrEmpty(dr["educational_consultant_list"].ToString()))
                    {
                        // The column holds an XML fragment, and the fragment-mode reader walks it
                        // without needing a single root element. Each EC element with attributes
                        // becomes one User holding only an id and a display name.
                        using (XmlTextReader xtr = new XmlTextReader(dr["educational_consultant_list"].ToString(), XmlNodeType.Element, null))
                        {
                            List<User> ecs = new List<User>();
                            // A fresh list replaces any earlier one, so when this column is empty
                            // the property stays as the fill step left it.
                            prosp.EducationalConsultant = ecs;
                            while (xtr.Read())
                            {
                                if (xtr.Name == "EC" && xtr.NodeType == XmlNodeType.Element && xtr.AttributeCount > 0)
                                {
                                    //second parse items
                                    User ec = new User { user_id = Convert.ToInt32(xtr.GetAttribute("id").ToString()), firstname = xtr.GetAttribute("consultant") };
                                    prosp.EducationalConsultant.Add(ec);
                                }
                            }
                        }
                    }

                    #region CustomFields

                    if (!string.IsNullOrEmpty(dr["custom_field_list"].ToString()))
                    {
                        using (XmlTextReader xtr = new XmlTextReader(dr["custom_field_list"].ToString(), XmlNodeType.Element, null))
                        {
                            List<CustomField> cf_fields = new List<CustomField>();
                            prosp.CustomFields = cf_fields;

                            int id = 0;
                            // Every cf element is probed for up to 18 slots: the three type
                            // prefixes times the suffixes 1 to 6. A slot exists only when its
                            // adfl_ name attribute is present.
                            List<string> cf_types = new List<string>() { "vc", "dt", "in" };
                            string name = null;
                            while (xtr.Read())
                            {
                                if (xtr.Name == "cf" && xtr.NodeType == XmlNodeType.Element && xtr.AttributeCount > 0)
                                {
                                    foreach (string cf_type in cf_types)
                                    {
                                        string value = null;
                                        for (int v = 1; v <= 6; v++)
                                        {
                                            // For example, cf_type "dt" and v = 3 give "dt3", and
                                            // the attributes read are adfl_dt3 for the name,
                                            // adf_dt3 for the value and adf_dt3_ordinal for the
                                            // order.
                                            value = cf_type + v.ToString(CultureInfo.InvariantCulture);

                                            if (xtr.GetAttribute("adfl_" + value) != null)
                                            {
                                                name = xtr.GetAttribute("adfl_" + value).ToString(CultureInfo.InvariantCulture);
                                            }
                                            else
                                            {
                                                name = null;
                                            }

                                            if (name != null)
                                            {
                                                // id is declared outside the loops, so a cf element
                                                // without an id attribute reuses the id of the
                                                // previous element that had one.
                                                if (xtr.GetAttribute("id") != null)
                                                {
                                                    id = Convert.ToInt32(xtr.GetAttribute("id"));
                                                }

                                                CustomField cf = new CustomField();
                                                cf.Name = name;
                                                cf.Id = id;
                                                cf.Published = true;

                                                if (xtr.GetAttribute("adf_" + value + "_ordinal") != null)
                                                {
                                                    cf.Ordinal = Convert.ToInt32(xtr.GetAttribute("adf_" + value + "_ordinal"));
                                                }

                                                // Maps the slot prefix to the editor type: vc to
                                                // Textbox, dt to DatePicker and in to Dropdown.
                                                // GetCustomFieldXML applies the reverse mapping when
                                                // saving.
                                                switch (cf_type)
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

                                                DateTime parsedDate = new DateTime();

                                                if (xtr.GetAttribute("adf_" + value) != null)
                                                {
                                                    object val = xtr.GetAttribute("adf_" + value);
                                                    if (cf_type == "dt")
                                                    {
                                                        // Date values are parsed with the current culture
                                                        // and returned as a short date string. For example,
                                                        // adf_dt3 = "2010-05-01" becomes that date formatted
                                                        // by the server culture's short pattern.
                                                        DateTime.TryParse(val.ToString(), out parsedDate);
                                                    }
                                                    if (!DBNull.Value.Equals(val))
                                                    {
                                                        cf.Value = cf_type == "dt"
                                                            ? parsedDate.ToShortDateString()
                                                            : val.ToString();
                                                    }
                                                }

                                                // A slot whose name attribute is present is added
                                                // even when its value attribute is missing; in that
                                                // case Value stays unset.
                                                prosp.CustomFields.Add(cf);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    #endregion

                    // These placeholders make sure the sub-objects are never null after loading,
                    // even when the row carried no data for them.
                    if (prosp.ProspectCheckList == null)
                    {
                        ProspectCheckList check = new ProspectCheckList();
                        prosp.ProspectCheckList = check;
                    }
                    if (prosp.ProspectCheckList.AdmOfficerUser == null)
                    {
                        User usr = new User();
                        prosp.ProspectCheckList.AdmOfficerUser = usr;
                    }
                    if (prosp.InactiveStatusType == null)
                    {
                        InactiveStatusType insttype = new InactiveStatusType();
                        prosp.InactiveStatusType = insttype;
                    }
                    if (prosp.StatusType == null)
                    {
                        StatusType stattype = new StatusType();
                        prosp.StatusType = stattype;
                    }
                    // Both the file name and the folder column must be non-null. The values are
                    // written into the attachment object already on prosp, not into a new one.
                    if (!DBNull.Value.Equals(dr["edu_support_attachment"]) && !DBNull.Value.Equals(dr["edu_support_attachment_path"]))
                    {
                        prosp.EduSupportAttachment.Attachment = dr["edu_support_attachment"].ToString();
                        prosp.EduSupportAttachment.Folder = dr["edu_support_attachment_path"].ToString();
                    }
                    
                    if (!DBNull.Value.Equals(dr["age_verification_attachment"]) && !DBNull.Value.Equals(dr["age_verification_attachment_path"]))
                    {
                        prosp.AgeVerificationAttachment.Attachment = dr["age_verification_attachment"].ToString();
                        prosp.AgeVerificationAttachment.Folder = dr["age_verification_attachment_path"].ToString();
                    }

                }

                prosp.ProspectInquiries = cCBO.FillList<InquirySource>(ds.Tables[1].CreateDataReader());
            }

            // Only the first file of the family album is used. It is converted from PhotoItem to
            // AdmissionPhotoItem by a JSON round trip, which copies every property whose name
            // matches on both types.
            if (prosp.FamilyPhotoAlbumId != null)
            {
                List<PhotoItem> st = PhotoItem.PhotoAlbumFilesGet(schoolId, (int)prosp.FamilyPhotoAlbumId, cNull.NullInteger, false);

                if (st != null && st.Count > 0)
                {
                    var photos = JsonConvert.SerializeObject(st[0]);
                    prosp.FamilyPhoto = JsonConvert.DeserializeObject<AdmissionPhotoItem>(photos);
                }
            }
            
            return prosp;
        }
        /// <summary>
        /// Shared by both validation overrides below. A failure throws cBLException with
        /// ExceptionCode.ValueMissing.
        /// </summary>
        protected void CommonValidation()
        {
            if (string.IsNullOrEmpty(EnteringYear))
                throw new cBLException("Entering Year is required.", ExceptionCode.ValueMissing);
            if (EnteringGrade == null)
                throw new cBLException("Entering Grade is required.", ExceptionCode.ValueMissing);
        }

        /// <summary>
        /// An update needs an existing key, so a null id or a value below 1, such as 0, is rejected
        /// before the common checks run.
        /// </summary>
        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            if (ProspectInstanceId == null || ProspectInstanceId.Value < 1)
                throw new cBLException("ProspectInstanceId must be not null and greater than zero.", ExceptionCode.InvalidValue);
            CommonValidation();
        }

        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            CommonValidation();
        }

        /// <summary>
        /// The order matters. The placeholders must exist before the save call and the officer
        /// comparison; attachment names must be prefixed before they are saved; and
        /// last_modify_user_id must be set before ManageAttachment reads it.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            last_modify_user_id = loggedInUserId;

            // Missing sub-objects are replaced with blank instances. The code below reads
            // ProspectCheckList.AdmOfficerUser.user_id, so that chain at least must be non-null.
            if (ReferralType == null)
            {
                ReferralType referral = new ReferralType();
                ReferralType = referral;
            }
            if (InquirySource == null)
            {
                InquirySource inq = new InquirySource();
                InquirySource = inq;
            }
            if (AdmissionProgram == null)
            {
                AdmissionProgram ap = new AdmissionProgram();
                AdmissionProgram = ap;
            }
            if (ProspectCheckList == null)
            {
                ProspectCheckList ch = new ProspectCheckList();
                ProspectCheckList = ch;
            }
            if (ProspectCheckList.AdmOfficerUser == null)
            {
                User usr = new User();
                ProspectCheckList.AdmOfficerUser = usr;
            }
            if (InactiveStatusType == null)
            {
                InactiveStatusType insttype = new InactiveStatusType();
                InactiveStatusType = insttype;
            }

            // Renames uploaded attachments before ProspectInfoSave, so the stored name and the
            // file moved later by ManageAttachment are the same.
            ManageAttachmentFilename(EduSupportAttachment);
            ManageAttachmentFilename(AgeVerificationAttachment );
            
            IDbDataProviderForAdmissions facilityDB = (IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(school_id.Value);
            // The stored officer is read before saving so it can be compared with the new one
            // afterwards. When ProspectInstanceId is not positive, previousOfficerId stays 0, and
            // any positive officer id then counts as a change.
            int previousOfficerId = 0;
            if (ProspectInstanceId > 0)
            {
                using (DataSet prevDs = facilityDB.ProspectInfoGet(ProspectInstanceId.Value, 0))
                {
                    if (prevDs.Tables.Count > 0 && prevDs.Tables[0].Rows.Count > 0 && !DBNull.Value.Equals(prevDs.Tables[0].Rows[0]["admissions_officer_id"]))
                    {
                        previousOfficerId = Convert.ToInt32(prevDs.Tables[0].Rows[0]["admissions_officer_id"]);
                    }
                }
            }
            facilityDB.ProspectInfoSave(this, GetEducationalConsultantXML(), GetCustomFieldXML());
            // A notification is queued only for a positive instance id and a positive officer id
            // that differs from the stored one. For example, stored 12 and new 15 queues one;
            // stored 12 and new 12 does not.
            if (ProspectInstanceId > 0 && ProspectInstanceId != null && ProspectCheckList.AdmOfficerUser.user_id > 0 && ProspectCheckList.AdmOfficerUser.user_id != null)
            {
                if (ProspectCheckList.AdmOfficerUser.user_id != previousOfficerId)
                {
                    QueueNotification(ProspectInstanceId, school_id);
                }
                   
            }

            // Photo work runs after the prospect save, and ProcessSinglePhoto may set
            // FamilyPhotoAlbumId from its own save results.
            if (FamilyPhoto != null || FamilyPhotoNew != null)
            {
                ProcessSinglePhoto(loggedInUserId, FamilyPhoto, FamilyPhotoNew);
            }

            // Files are moved or deleted only after the database save, each kind in its own folder
            // under admissions.
            ManageAttachment(EduSupportAttachment, @"admissions\edusupport");
            ManageAttachment(AgeVerificationAttachment, @"admissions\ageverification");

            // The returned key is the instance id as it stands after the save call and photo
            // processing.
            return ProspectInstanceId.Value;
        }     

        /// <summary>
        /// Produces, for example, &lt;EC&gt;&lt;i consultant_user_id="5" /&gt;&lt;/EC&gt;. A null
        /// list yields null, while an empty list yields an empty EC element. Every consultant must
        /// have user_id set, because .Value is read.
        /// </summary>
        private string GetEducationalConsultantXML()
        {
            XElement main_element = new XElement("EC");
            if (EducationalConsultant != null)
            {
                foreach (User ec in EducationalConsultant)
                {
                    XElement el;
                    el = new XElement("i");
                    el.SetAttributeValue("consultant_user_id", ec.user_id.Value.ToString(CultureInfo.InvariantCulture));
                    main_element.Add(el);
                }
                return main_element.ToString();
            }
            return null;
        }

        /// <summary>
        /// Static, so one value is shared by every Prospect and every caller in the process. It
        /// holds the officer id from the most recent ProspectGet row that had one.
        /// </summary>
        public static int _officerId;

        /// <summary>
        /// Builds &lt;CF&gt; with one &lt;i&gt; per field, carrying adf_id, ordinal, cf_type and
        /// cf_save. This shape differs from the adf_/adfl_ attribute layout that ProspectGet reads.
        /// </summary>
        private string GetCustomFieldXML()
        {
            XElement main_element = new XElement("CF");
            // Declared outside the loop, so one value is shared by all fields; it is only written
            // into cf_save for date fields whose value is non-null.
            Nullable<DateTime> date_value = new DateTime();
            if (CustomFields != null)
            {
                foreach (CustomField cf in CustomFields)
                {
                    XElement el;
                    el = new XElement("i");
                    
                    el.SetAttributeValue("adf_id", cf.Id.ToString(CultureInfo.InvariantCulture));
                    el.SetAttributeValue("ordinal", cf.Ordinal.ToString(CultureInfo.InvariantCulture));

                    switch (cf.Type)
                    {
                        case FormField.Textbox:
                            el.SetAttributeValue("cf_type", "vc"); ;
                            break;
                        case FormField.DatePicker:
                            el.SetAttributeValue("cf_type", "dt");
                            if (cf.Value != null)
                            {
                                // The text is parsed with the current culture, then written below
                                // with the invariant culture. For example, a short date
                                // "05/01/2010" becomes "05/01/2010 00:00:00" in cf_save.
                                date_value = Convert.ToDateTime(cf.Value);
                            }
                            break;
                        case FormField.Dropdown:
                            el.SetAttributeValue("cf_type", "in");
                            break;
                    }

                    if (cf.Value != null)
                    {
                        if (el.Attribute("cf_type").Value == "dt")
                        {
                            el.SetAttributeValue("cf_save", date_value.Value.ToString(CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            el.SetAttributeValue("cf_save", cf.Value.ToString());
                        }
                    }
                    else
                    {
                        // A field with no value is still sent, with an empty cf_save, so the save
                        // receives every field in the list.
                        el.SetAttributeValue("cf_save", "");
                    }

                    main_element.Add(el);
                }
                return main_element.ToString();
            }
            return null;
        }

        /// <summary>
        /// Handles one family photo per album. A new upload replaces the current one by marking the
        /// current one for deletion. The database is called only when something is added or
        /// deleted.
        /// </summary>
        public void ProcessSinglePhoto(int loggedInUserId, AdmissionPhotoItem currentPhoto, AdmissionPhotoItem newPhoto)
        {
            // The uploaded file is expected in this temp folder from app settings, and the
            // processed large and thumbnail files are written to the same folder.
            string tempPath = ConfigurationManager.AppSettings["pdTempPhysicalPath"];
            bool dbUpdate = false;

            List<PhotoItem> photos = new List<PhotoItem>();

            // The photos list is passed by reference; the entries added below are made after the
            // FileUtility is created.
            FileUtility fu = new FileUtility((int)school_id, loggedInUserId, photos);
            cFile clsFile = new cFile((int)school_id, loggedInUserId);
            // A new photo counts only when it is not flagged for deletion and has an uploaded file
            // name in large_filename.
            bool addNewRecord = (newPhoto != null && !newPhoto.DeleteInd && !string.IsNullOrEmpty(newPhoto.large_filename));
            if (addNewRecord)
            {
                photos.Add(newPhoto);
                // The file names are shuffled. For example, original "family.jpg" with upload name
                // "abc.jpg" gives title "family.jpg", original "abc.jpg", large "large_abc.jpg"
                // and thumb "thumb_abc.jpg".
                newPhoto.title = newPhoto.original_filename;
                newPhoto.original_filename = newPhoto.large_filename;
                newPhoto.large_filename = "large_" + newPhoto.original_filename;
                newPhoto.thumb_filename = "thumb_" + newPhoto.original_filename;
                // Creates the large copy within 960 by 960 and an 80 by 80 thumbnail from the
                // uploaded file; the saved sizes it reports are copied onto the photo below.
                cProcessedFile pf = cImage.ProcessImage(tempPath, newPhoto.original_filename, tempPath, newPhoto.large_filename, 960, 960, false, "", -1, -1, true, newPhoto.thumb_filename, 80, 80);
                string extension = clsFile.GetExtension(tempPath + newPhoto.large_filename);
                newPhoto.original_height = pf.SavedOriginalHeight;
                newPhoto.original_width = pf.SavedOriginalWidth;
                newPhoto.original_extension = extension;
                newPhoto.large_extension = extension;
                newPhoto.large_width = pf.SavedWidth;
                newPhoto.large_height = pf.SavedHeight;
                newPhoto.thumb_width = pf.SavedThumbWidth;
                newPhoto.thumb_height = pf.SavedThumbHeight;
                dbUpdate = true;
            }

            // A current photo with no positive photo_id is ignored, since there is no stored
            // record to update or delete.
            if (currentPhoto != null && currentPhoto.photo_id > 0)
            {
                photos.Add(currentPhoto);
                if (addNewRecord)
                {
                    currentPhoto.DeleteInd = true; //there is only one at time
                }
                if (currentPhoto.DeleteInd)
                {
                    dbUpdate = true;
                }
            }
            if (dbUpdate)
            {
                DataSet results = ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider((int)school_id)).ProspectFamilyPhotoSave(this, BuildFileXml(photos), loggedInUserId);
                // The save result must hold at least two tables: row 0 of table 0 supplies the
                // album id, and table 1 lists the files for ManagePhotoFiles.
                if (results != null && results.Tables.Count > 1)
                {
                    FamilyPhotoAlbumId = (int)results.Tables[0].Rows[0]["album_id"];
                    cList<PhotoItem> items = cCBO.FillList<PhotoItem>(results.Tables[1].CreateDataReader());
                    fu.ManagePhotoFiles(items, "photo");
                }
            }
        }

        /// <summary>
        /// Each list entry becomes one File element, with pk counting up from 1 in list order. The
        /// foreach casts every item to AdmissionPhotoItem, so any other PhotoItem would throw
        /// InvalidCastException.
        /// </summary>
        private string BuildFileXml(List<PhotoItem> photos)
        {
            int photoCounter = 0;
            StringBuilder xml = new StringBuilder("");
            // OmitXmlDeclaration keeps WriteStartDocument from emitting an XML declaration, so the
            // result starts directly at <Files>.
            XmlWriterSettings settings = new XmlWriterSettings{ CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true};
            using (XmlWriter w = XmlWriter.Create(xml, settings))
            {
                w.WriteStartDocument();
                w.WriteStartElement("Files");

                foreach (AdmissionPhotoItem item in photos)
                {
                    photoCounter++;
                    w.WriteStartElement("File");
                    w.WriteAttributeString("pk", photoCounter.ToString());
                    w.WriteAttributeString("sort", item.sort.ToString());
                    w.WriteAttributeString("ft", "1");
                    w.WriteAttributeString("id", item.photo_id.ToString());
                    w.WriteAttributeString("s_filename", item.large_filename);
                    w.WriteAttributeString("s_ext", "." + item.large_extension);
                    w.WriteAttributeString("s_changed", "0");
                    w.WriteAttributeString("s_width", item.large_width.ToString());
                    w.WriteAttributeString("s_height", item.large_height.ToString());
                    w.WriteAttributeString("t_filename", item.thumb_filename);
                    w.WriteAttributeString("t_width", item.thumb_width.ToString());
                    w.WriteAttributeString("t_height", item.thumb_height.ToString());
                    // The thumbnail extension is taken from large_extension as well; the item has
                    // no separate thumbnail extension.
                    w.WriteAttributeString("t_ext", "." + item.large_extension);
                    w.WriteAttributeString("t_changed", "0");
                    w.WriteAttributeString("title", item.title);
                    w.WriteAttributeString("cover_ind", "1");

                    w.WriteAttributeString("processing_status", "0");
                    // A photo marked by ProcessSinglePhoto as replaced is sent with delete="1".
                    if (item.DeleteInd)
                        w.WriteAttributeString("delete", "1");
                    else
                        w.WriteAttributeString("delete", "0");
                    w.WriteAttributeString("delete_apl", "1");
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndDocument();
                w.Close();
            }
            return xml.ToString();
        }
        /// <summary>
        /// Builds the message XML by string concatenation; for instance id 42 it gives
        /// &lt;notif_details&gt;&lt;notif_detail pk="42" rmv="0" type="3"
        /// date="..."&gt;&lt;/notif_detail&gt;&lt;/notif_details&gt;. The invariant "d" format
        /// writes the date as MM/dd/yyyy, and the parameter named ProspectInstanceId hides the
        /// instance property of the same name.
        /// </summary>
        protected static void QueueNotification(Nullable<int> ProspectInstanceId, Nullable<int> schoolId)
        {
            StringBuilder notifMsg = new StringBuilder(@"<notif_details><notif_detail pk=""");
            notifMsg.Append(ProspectInstanceId.ToString());
            notifMsg.Append(@""" rmv=""0"" type=""3"" date=""");
            notifMsg.Append(DateTime.Now.ToString("d", CultureInfo.InvariantCulture));
            notifMsg.Append(@"""></notif_detail></notif_details>");

            cNotificationMessage msg = new cNotificationMessage()
            {
                school_id = schoolId,
                ActionID = 60,
                MessageXML = notifMsg.ToString(),
                ContextLabelID = 0,
                ContextValue = 0
            };
            // The message is only saved to the notification queue here; nothing in this method
            // sends it.
            msg.NotificationMessageQueueSave();
        }
        /// <summary>
        /// Does nothing unless a removal or a temp upload is pending. The removed file is deleted
        /// before the new one is moved, and a move needs both the temp name and the final name.
        /// </summary>
        private void ManageAttachment(IAttachmentFile file, string filePath)
        {
            if (file != null)
            {
                if (!string.IsNullOrEmpty(file.AttachmentRemove) || !string.IsNullOrEmpty(file.AttachmentTemp))
                {
                    // Reads last_modify_user_id.Value, so UpdateObject must set it before calling
                    // this.
                    FileUtility fu = new FileUtility((int)school_id, last_modify_user_id.Value, null);

                    if (!string.IsNullOrEmpty(file.AttachmentRemove))
                    {
                        fu.fileFuncs.DeleteFile(filePath, file.AttachmentRemove);
                    }

                    if (!string.IsNullOrEmpty(file.Attachment) && !string.IsNullOrEmpty(file.AttachmentTemp))
                    {
                        fu.fileFuncs.MoveToFtpImages(file.AttachmentTemp, file.Attachment, filePath);
                    }
                }
                
            }
        }

        /// <summary>
        /// Prefixes a newly uploaded attachment with the instance id. For id 42, "report.pdf"
        /// becomes "42_report.pdf", and a second call leaves it unchanged because of the StartsWith
        /// check.
        /// </summary>
        private void ManageAttachmentFilename(IAttachmentFile file)
        {
            if (file != null)
            {
                if (!string.IsNullOrEmpty(file.AttachmentTemp) && !string.IsNullOrEmpty(file.Attachment))
                {
                    if (!file.Attachment.StartsWith(ProspectInstanceId.ToString() + "_", StringComparison.Ordinal))
                    {
                        file.Attachment = ProspectInstanceId.ToString() + "_" + file.Attachment;
                    }
                }
                else if (!string.IsNullOrEmpty(file.AttachmentRemove))
                {
                    file.Attachment = null;
                }
            }
        }
    }
}
