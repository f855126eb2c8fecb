/*
 * Holds one prior-school record for a prospect, loads these records for a school and saves them
 * with any attached file. Both public getters go through a private loader that reads rows from the
 * school's admissions data provider and replaces a null SendingSchoolType or SendingGrade with an
 * empty instance. The validation overrides default the two yes/no flags to false and require
 * either a typed school name or a transfer school. CreateObject and UpdateObject save through the
 * provider's ProspectSendingSchoolSave and then move an uploaded temp file into the
 * "admissions\sendingschool" folder under a name prefixed with the record id and an underscore;
 * UpdateObject can also delete a file named in AttachmentRemove.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using sellaRel.nBlExceptions;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;
using quateBex;
using sellaRel.nSchoolInfo;
using System.Globalization;

namespace sellaRel.nAdmissions
{
    using System.Runtime.Serialization;

    /// <summary>
    /// KnownType registers the concrete classes of the four interface-typed properties, so
    /// DataContract serialization can write and read them where only the interface is declared.
    /// </summary>
    [KnownType(typeof(TransferSchool)), KnownType(typeof(AttachmentFile)), KnownType(typeof(SendingSchoolType)), KnownType(typeof(SendingGrade))]
    public class ProspectSendingSchool : BaseObj, IProspectSendingSchool
    {
        #region private properties
        /// <summary>
        /// Most backing fields are nullable, so a value that was never set stays distinct from 0,
        /// false or the minimum date.
        /// </summary>
        private int? _ProspectSendingSchoolId;       
        private int? _UserId;       
	    private string _SchoolYearLabel;
        private string _SendingSchool;   
        private string _SchoolType;    
        private DateTime? _EnrolledFrom;
        private DateTime? _EnrolledTo;
        private bool? _Graduated;
        private bool? _TranscriptReceived;
        private string _LeaveReason;
        private string _Comment;
        private IAttachmentFile _AttachmentFile;
        private quateBex.nBusObjInterfaces.nSchoolInfo.ITransferSchool _TransferSchool;
        private ISendingSchoolType _SendingSchoolType;
        private string _SchoolNameOther;
        private string _City;
        private string _State;
        private string _Province;
        private string _Country;
        private string _CurrentPrincipal;
        private string _GuidanceCounselor;
        private DateTime? _TranscriptReceivedDate;
        private int? _ChecklistItemId;
        private float? _GPA;
        private int? _ChecklistItemStatus;
        private string _ChecklistStatusDesc;
        private DateTime? _ChecklistStatusDate;
        private int? _ProspectInstanceId;
        private ISendingGrade _SendingGrade;


        #endregion private properties

        #region public properties
        /// <summary>
        /// Null until CreateObject stores the id returned by the save. UpdateRecordValidation
        /// rejects a null value, and both save paths read .Value to build the "&lt;id&gt;_"
        /// attachment file prefix.
        /// </summary>
        [DataMember, DALColumn("prospect_sending_school_id")]
        public int? ProspectSendingSchoolId
        {
            get { return this._ProspectSendingSchoolId; }
            set { this._ProspectSendingSchoolId = value; }
        }

        [DataMember, DALColumn("user_id")]
        public int? UserId
        {
            get { return this._UserId; }
            set { this._UserId = value; }
        }

        /// <summary>
        /// School year, schoolyearlabel
        /// </summary>
        [DataMember, DALColumn("school_year_label")]
        public string SchoolYearLabel
        {
            get { return _SchoolYearLabel; }
            set { _SchoolYearLabel = value; }
        }

        /// <summary>
        /// School's name
        /// </summary>
        [DataMember, DALColumn("sending_school")]
        public string SendingSchool
        {
            get { return this._SendingSchool; }
            set { this._SendingSchool = value; }
        }

        [DataMember, DALColumn("school_type")]
        public string SchoolType
        {
            get { return this._SchoolType; }
            set { this._SchoolType = value; }
        }


        /// <summary>
        /// Starting date at this school
        /// </summary>
        [DataMember, DALColumn("enrolled_from")]
        public DateTime? EnrolledFrom
        {
            get { return this._EnrolledFrom; }
            set { this._EnrolledFrom = value; }
        }

        /// <summary>
        /// Ending date at this school
        /// </summary>
        [DataMember, DALColumn("enrolled_to")]
        public DateTime? EnrolledTo
        {
            get { return this._EnrolledTo; }
            set { this._EnrolledTo = value; }
        }

        /// <summary>
        /// CommonValidation replaces null with false, so a validated record never saves this as
        /// null.
        /// </summary>
        [DataMember]
        public bool? Graduated
        {
            get { return this._Graduated; }
            set { this._Graduated = value; }
        }

        /// <summary>
        /// Like Graduated, CommonValidation turns null into false before a save.
        /// </summary>
        [DataMember, DALColumn("transcript_received")]
        public bool? TranscriptReceived
        {
            get { return this._TranscriptReceived; }
            set { this._TranscriptReceived = value; }
        }

        [DataMember, DALColumn("leave_reason")]
        public string LeaveReason
        {
            get { return this._LeaveReason; }
            set { this._LeaveReason = value; }
        }

        [DataMember]
        public string Comment
        {
            get { return this._Comment; }
            set { this._Comment = value; }
        }

        /// <summary>
        /// TypeNameHandling.Auto lets Json.NET write a type name when the runtime class differs
        /// from the declared interface, so the value can be read back into a concrete class. Its
        /// Attachment, AttachmentTemp and AttachmentRemove strings decide which files CreateObject
        /// and UpdateObject move or delete.
        /// </summary>
        [DataMember]
        [Newtonsoft.Json.JsonProperty(TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Auto)]
        [DALSubInfo(typeof(AttachmentFile))]
        public IAttachmentFile AttachmentFile
        {
            get { return _AttachmentFile; }
            set { _AttachmentFile = value; }
        }

        /// <summary>
        /// At least one of this and SchoolNameOther must be non-null, or CommonValidation throws.
        /// </summary>
        [DataMember]
        [Newtonsoft.Json.JsonProperty(TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Auto)]
        [DALSubInfo(typeof(TransferSchool))]
        public quateBex.nBusObjInterfaces.nSchoolInfo.ITransferSchool TransferSchool
        {
            get { return _TransferSchool; }
            set { _TransferSchool = value; }
        }
        [DataMember]
        [Newtonsoft.Json.JsonProperty(TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Auto)]
        [DALSubInfo(typeof(SendingSchoolType))]
        public ISendingSchoolType SendingSchoolType
        {
            get { return _SendingSchoolType; }
            set { _SendingSchoolType = value; }
        }

        /// <summary>
        /// Free-text school name. CommonValidation accepts a record when this is non-null, even if
        /// TransferSchool is null.
        /// </summary>
        [DataMember, DALColumn("school_name_other")]
        public string SchoolNameOther
        {
            get { return _SchoolNameOther; }
            set { _SchoolNameOther = value; }
        }
        [DataMember]
        public string City
        {
            get { return _City; }
            set { _City = value; }
        }
        [DataMember]
        public string State
        {
            get { return _State; }
            set { _State = value; }
        }
        [DataMember]
        public string Province
        {
            get { return _Province; }
            set { _Province = value; }
        }
        [DataMember]
        public string Country
        {
            get { return _Country; }
            set { _Country = value; }
        }

        [DataMember, DALColumn("current_principal")]
        public string CurrentPrincipal
        {
            get { return _CurrentPrincipal; }
            set { _CurrentPrincipal = value; }
        }
        [DataMember, DALColumn("guidance_counselor")]
        public string GuidanceCounselor
        {
            get { return _GuidanceCounselor; }
            set { _GuidanceCounselor = value; }
        }

        [DataMember, DALColumn("transcript_received_date")]
        public DateTime? TranscriptReceivedDate
        {
            get { return _TranscriptReceivedDate; }
            set { _TranscriptReceivedDate = value; }
        }

        [DataMember, DALColumn("checklist_item_id")]
        public int? ChecklistItemId
        {
            get { return _ChecklistItemId; }
            set { _ChecklistItemId = value; }
        }

        [DataMember]
        public float? GPA
        {
            get { return _GPA; }
            set { _GPA = value; }
        }

        [DataMember, DALColumn("checklist_item_status")]
        public int? ChecklistItemStatus
        {
            get { return _ChecklistItemStatus; }
            set { _ChecklistItemStatus = value; }
        }

        [DataMember, DALColumn("checklist_status_description")]
        public string ChecklistStatusDesc
        {
            get { return _ChecklistStatusDesc; }
            set { _ChecklistStatusDesc = value; }
        }

        [DataMember, DALColumn("checklist_status_date")]
        public DateTime? ChecklistStatusDate
        {
            get { return _ChecklistStatusDate; }
            set { _ChecklistStatusDate = value; }
        }

        /// <summary>
        /// Nullable, so a record loaded without a prospect instance keeps null here rather than 0.
        /// </summary>
        [DataMember, DALColumn("prospect_instance_id")]    
        public int? ProspectInstanceId
        {
            get { return _ProspectInstanceId; }
            set { _ProspectInstanceId = value; }
        }
        [DataMember]
        [Newtonsoft.Json.JsonProperty(TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Auto)]
        [DALSubInfo(typeof(SendingGrade))]
        public ISendingGrade SendingGrade
        {
            get { return _SendingGrade; }
            set { _SendingGrade = value; }
        }
        #endregion public properties

        /// <summary>
        /// Passes a null id to the loader so that it returns every record for userId rather than a
        /// single one.
        /// </summary>
        public static List<ProspectSendingSchool> ProspectSendingSchoolGet(
            int schoolId,
            int loggedInUserId,
            int userId
            )
        {
            List<ProspectSendingSchool> aList = ProspectSendingSchoolGetAsList(schoolId, loggedInUserId, userId, null);
            return aList;
        }
        /// <summary>
        /// Gets an object with the specified ID
        /// </summary>
        public static ProspectSendingSchool ProspectSendingSchoolGet(
            int schoolId,
            int loggedInUserId,
            int userId,
            int prospectSendingSchoolId
            )
        {
            // Same loader as the list overload, but narrowed to the given record id.
            List<ProspectSendingSchool> aList = ProspectSendingSchoolGetAsList(schoolId, loggedInUserId, userId, prospectSendingSchoolId);


            // When nothing matches, the method returns a new empty object rather than null, so its
            // ProspectSendingSchoolId is null. Callers must test that id, not the reference, to
            // detect a missing record. With several rows returned, only the first is used.
            ProspectSendingSchool aSchool = new ProspectSendingSchool();
            if (aList != null && aList.Count > 0)
                aSchool = aList[0];

            return aSchool;
        }
        
        /// <summary>
        /// Shared by both public getters. prospectSendingSchoolId null asks the provider for all of
        /// the user's records, and a value asks for that one.
        /// </summary>
        private static List<ProspectSendingSchool> ProspectSendingSchoolGetAsList(
           int schoolId,
           int loggedInUserId,
           int userId,
           int? prospectSendingSchoolId
           )
        {
            // The provider is chosen per schoolId and cast to the admissions interface before its
            // ProspectSendingSchoolGet call.
            List<ProspectSendingSchool> records = cCBO.FillList<ProspectSendingSchool>(
                ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectSendingSchoolGet(
                prospectSendingSchoolId,
                userId
                ));
            // Only SendingSchoolType and SendingGrade are filled in with empty instances here, so
            // callers can read their members without null checks. AttachmentFile and
            // TransferSchool may still be null.
            foreach (ProspectSendingSchool aRecord in records)
            {
                if (aRecord.SendingSchoolType == null)
                {
                    SendingSchoolType sType = new SendingSchoolType();
                    aRecord.SendingSchoolType = sType;
                }
                if (aRecord.SendingGrade == null)
                {
                    SendingGrade sGrade = new SendingGrade();
                    aRecord.SendingGrade = sGrade;
                }
            }
            return records;
        }

        /// <summary>
        /// Changes the object as well as checking it: both flags are defaulted first, then the name
        /// rule is applied. The test is for null only, so an empty SchoolNameOther string with a
        /// null TransferSchool still passes.
        /// </summary>
        protected void CommonValidation()
        {
            if (!Graduated.HasValue)
            {
                Graduated = false;
            }
            if (!TranscriptReceived.HasValue)
            {
                TranscriptReceived = false;
            }
            if (SchoolNameOther == null && this.TransferSchool == null)
                throw new cBLException("School Name Other or Sending School is required.",ExceptionCode.REQUIRED_FIELD);

        }
        /// <summary>
        /// An update needs an existing id. Without one the REQUIRED_FIELD error is thrown before
        /// the common checks run.
        /// </summary>
        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            if (!ProspectSendingSchoolId.HasValue)
                throw new cBLException("ProspectSendingSchoolId is required.", ExceptionCode.REQUIRED_FIELD);
            CommonValidation();
        }

        /// <summary>
        /// A new record has no id yet, so only the shared checks apply.
        /// </summary>
        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            CommonValidation();
        }

        /// <summary>
        /// The order matters: stamp the modifying user, fill null sub-objects, save to obtain the
        /// id, then move the file using that id in its name.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            try
            {
                cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "ProspectSendingSchool.CreateObject", clEnum.cEnum.ActionType.INSERT);
                this.last_modify_user_id = loggedInUserId;
                // Empty sub-objects mean the save always gets non-null objects, and the
                // AttachmentFile.Attachment read after the save cannot throw a
                // NullReferenceException.
                if (AttachmentFile == null)
                    AttachmentFile = new AttachmentFile();
                if(TransferSchool==null)
                    TransferSchool=new TransferSchool();
                if (this.SendingSchoolType == null)
                    this.SendingSchoolType = new SendingSchoolType();
                if (this.SendingGrade == null)
                    this.SendingGrade = new SendingGrade();
                // The save's return value becomes the new record's id, and the attachment file
                // name below is built from it.
                this.ProspectSendingSchoolId = ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(this.school_id.Value)).ProspectSendingSchoolSave(this);
                // The file is moved only when both the attachment name and the temp path are set.
                // Example: id 42 and Attachment "t.pdf" give the file "42_t.pdf". Here the prefix
                // goes into the moved file's name only, and the Attachment property keeps "t.pdf".
                if (!string.IsNullOrEmpty(AttachmentFile.Attachment) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                {
                    //move new attchment from temp to img folder
                    sellaRel.nTools.FileUtility util = new nTools.FileUtility(this.school_id.Value, loggedInUserId);
                    util.fileFuncs.MoveToFtpImages(AttachmentFile.AttachmentTemp, this.ProspectSendingSchoolId.Value.ToString(CultureInfo.InvariantCulture) + "_" + AttachmentFile.Attachment, "admissions\\sendingschool");

                }
                // By this point ProspectSendingSchoolId was set by the save above.
                return this.ProspectSendingSchoolId.Value;
            }
            catch (Exception e)
            {
                //Violation of UNIQUE KEY constraint. Cannot insert duplicate key in object 'adm.prospect_Sending_School'. The duplicate key value is (0, 216, Spring, 2014, TransferSchool). The statement has been terminated.
                if (e.Message.Contains("Violation of UNIQUE KEY"))
                {
                    // Only the caught exception's own Message is checked for the exact text
                    // "Violation of UNIQUE KEY", and a match is reported as RECORD_EXISTS with a
                    // user-facing message.
                    throw new cBLException("School Name Other or Sending School has to be unique per school year.",ExceptionCode.RECORD_EXISTS);
                }
                else
                {
                    // A bare throw rethrows any other exception and keeps its original stack
                    // trace.
                    throw;
                }
            }
            
        }
        /// <summary>
        /// Deletes a prospect sending school
        /// </summary>
        public static void ProspectSendingSchoolDelete(
            int schoolId,
            int loggedInUserId,
            int prospectSendingSchoolId,
            int userId
            )
        {
            // Logs the delete action, then hands the id, userId and loggedInUserId to the
            // provider's delete.
            cLogger.LogBLAction(schoolId, loggedInUserId, "ProspectSendingSchool.DeleteObject", clEnum.cEnum.ActionType.Delete);
            ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectSendingSchoolDelete(prospectSendingSchoolId, userId, loggedInUserId);
        }

        /// <summary>
        /// Relies on UpdateRecordValidation having ensured ProspectSendingSchoolId is set, since
        /// .Value is read throughout.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "ProspectSendingSchool.UpdateObject", clEnum.cEnum.ActionType.UPDATE);
            this.last_modify_user_id = loggedInUserId;
            if (AttachmentFile == null)
                AttachmentFile = new AttachmentFile();
            
            // The name is prefixed only when it lacks "<id>_" and a new temp upload exists.
            // Example with id 42: "t.pdf" with a temp path becomes "42_t.pdf", while "42_t.pdf" or
            // a name without a temp path is left as is. The rename happens before the save, so the
            // stored name matches the file moved below.
            if (!string.IsNullOrEmpty(AttachmentFile.Attachment))
            {
                if (!AttachmentFile.Attachment.StartsWith(this.ProspectSendingSchoolId.Value.ToString() + "_", StringComparison.Ordinal))
                    if (!string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                        AttachmentFile.Attachment = this.ProspectSendingSchoolId.Value.ToString() + "_" + AttachmentFile.Attachment;
            }
            ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(this.school_id.Value)).ProspectSendingSchoolSave(this);

            // A FileUtility is created only when there is a file to add or remove.
            if (!string.IsNullOrEmpty(AttachmentFile.Attachment) || !string.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
            {
                sellaRel.nTools.FileUtility util = new nTools.FileUtility(this.school_id.Value, loggedInUserId);
                // The file to remove gets the same "<id>_" prefix when it lacks one, so "old.pdf"
                // on record 42 deletes "42_old.pdf" from the folder.
                if (!string.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
                {
                    if (!AttachmentFile.AttachmentRemove.StartsWith(this.ProspectSendingSchoolId.Value.ToString() + "_", StringComparison.Ordinal))
                        AttachmentFile.AttachmentRemove = this.ProspectSendingSchoolId.Value.ToString() + "_" + AttachmentFile.AttachmentRemove;
                    util.fileFuncs.DeleteFile("admissions\\sendingschool", AttachmentFile.AttachmentRemove);
                }
                // The temp file is moved to the already prefixed Attachment name, so the stored
                // name and the file on disk agree.
                if (!string.IsNullOrEmpty(AttachmentFile.Attachment) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                {
                    //move new attchment from temp to img folder
                    util.fileFuncs.MoveToFtpImages(AttachmentFile.AttachmentTemp, AttachmentFile.Attachment, "admissions\\sendingschool");
                }
            }
            // Returns the existing id. The save's return value is not used on update.
            return this.ProspectSendingSchoolId.Value;
        }
    }
}
