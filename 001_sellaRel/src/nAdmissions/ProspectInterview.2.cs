/*
 * Holds one interview record for a prospect instance, with the same attribute-driven column
 * binding and serialization as the other admissions objects. Both public ProspectInterviewGet
 * overloads read through the private ProspectInterviewGetAsList, and the single-record overload
 * never returns null. CreateObject and UpdateObject first cut attachment names down to a bare file
 * name with Path.GetFileName, then save through the provider, and then move or delete files under
 * "admissions\interview". Each stored file name is the interview id, an underscore and the bare
 * name, so the id must be known before a file can be moved.
 */
using System.Collections.Generic;
using quateBex.nBusObjInterfaces.nAdmissions;
using System;
using System.Runtime.Serialization;
using quateBex;
using System.Data.SqlClient;
using clEnum;
using Newtonsoft.Json;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// KnownType registers the concrete InterviewType and AttachmentFile objects behind the
    /// interface-typed properties for DataContract serialization.
    /// </summary>
    [KnownType(typeof(InterviewType))]
    [KnownType(typeof(AttachmentFile))]
    public class ProspectInterview : BaseObj, IProspectInterview
    {
        private int _prospectInstanceId;
        private int? _interviewId;
        private DateTime? _interviewDate;
        private int? _interviewBy;
        /// <summary>
        /// Stored as a byte, so any rating must fit in 0–255.
        /// </summary>
        private byte? _rating;
        /// <summary>
        /// Interview length is held as two strings, LengthHours and LengthMinutes, not as a number
        /// or a TimeSpan.
        /// </summary>
        private string _lengthHours;
        private string _lengthMinutes;
        private IAttachmentFile _attachmentFile;
        private string _comment;
        private string _interviewByOther;
        private bool? _rescheduled;
        private bool? _noShow;
        private int? _checklistItemId;
        private int? _checklistItemStatus;
        private string _checklistStatusDesc;
        private DateTime? _checklistStatusDate;
        private IInterviewType _interviewType;


        [DataMember()]
        [DALColumn("prospect_instance_id")]
        public int ProspectInstanceId
        {
            get { return this._prospectInstanceId; }
            set { this._prospectInstanceId = value; }

        }

        /// <summary>
        /// Two column names are bound to this property, "interview_id" and "pk", and the value is
        /// also the prefix for attachment file names.
        /// </summary>
        [DALColumn("interview_id")]
        [DataMember()]
        [DALColumn("pk")]
        public int? InterviewId
        {
            get { return this._interviewId; }
            set { this._interviewId = value; }

        }

        /// <summary>
        /// Bound to both "display_date" and "interview_date".
        /// </summary>
        [DataMember()]
        [DALColumn("display_date")]
        [DALColumn("interview_date")]
        public DateTime? InterviewDate
        {
            get { return this._interviewDate; }
            set { this._interviewDate = value; }

        }

        /// <summary>
        /// Bound to both "interview_by" and "admissions_officer_id".
        /// </summary>
        [DALColumn("interview_by")]
        [DALColumn("admissions_officer_id")]
        [DataMember()]
        public int? InterviewBy
        {
            get { return this._interviewBy; }
            set { this._interviewBy = value; }

        }

        [DataMember()]
        [DALColumn("rating")]
        public byte? Rating
        {
            get { return this._rating; }
            set { this._rating = value; }

        }

        [DataMember()]
        [DALColumn("length_hours")]
        public string LengthHours
        {
            get { return this._lengthHours; }
            set { this._lengthHours = value; }

        }

        [DataMember()]
        [DALColumn("length_minutes")]
        public string LengthMinutes
        {
            get { return this._lengthMinutes; }
            set { this._lengthMinutes = value; }

        }

        /// <summary>
        /// Hidden from JSON because Json.NET cannot create an interface; the private
        /// AttachmentFileValue carries it under the same name instead.
        /// </summary>
        [DataMember()]
        [DALSubInfo(typeof(AttachmentFile))]
        [JsonIgnore]
        public IAttachmentFile AttachmentFile
        {
            get { return this._attachmentFile; }
            set { this._attachmentFile = value; }

        }

        /// <summary>
        /// The "as" cast yields null for an IAttachmentFile that is not an AttachmentFile, and the
        /// setter shares the backing field with the public property.
        /// </summary>
        [JsonProperty("AttachmentFile")]
        private AttachmentFile AttachmentFileValue
        {
            get { return this._attachmentFile as AttachmentFile; }
            set { this._attachmentFile = value; }
        }
        
        [DataMember()]
        public string Comment
        {
            get { return this._comment; }
            set { this._comment = value; }

        }

        [DALColumn("interview_by_other")]
        [DataMember()]
        public string InterviewByOther
        {
            get { return this._interviewByOther; }
            set { this._interviewByOther = value; }

        }

        /// <summary>
        /// Has no DALColumn attribute, so no column name is bound to it the way the other flags
        /// are.
        /// </summary>
        [DataMember()]
        public bool? Rescheduled
        {
            get { return this._rescheduled; }
            set { this._rescheduled = value; }

        }

        [DALColumn("no_show")]
        [DataMember()]
        public bool? NoShow
        {
            get { return this._noShow; }
            set { this._noShow = value; }

        }

        [DALColumn("checklist_item_id")]
        [DataMember()]
        public int? ChecklistItemId
        {
            get { return this._checklistItemId; }
            set { this._checklistItemId = value; }

        }

        [DALColumn("checklist_item_status")]
        [DataMember()]
        public int? ChecklistItemStatus
        {
            get { return this._checklistItemStatus; }
            set { this._checklistItemStatus = value; }

        }

        [DataMember()]
        [DALColumn("checklist_status_description")]
        public string ChecklistStatusDesc
        {
            get { return this._checklistStatusDesc; }
            set { this._checklistStatusDesc = value; }

        }

        [DataMember()]
        [DALColumn("checklist_status_date")]
        public DateTime? ChecklistStatusDate
        {
            get { return this._checklistStatusDate; }
            set { this._checklistStatusDate = value; }

        }

        [DataMember()]
        [JsonIgnore]
        [DALSubInfo(typeof(InterviewType))]
        public IInterviewType InterviewType
        {
            get { return this._interviewType; }
            set { this._interviewType = value; }

        }

        /// <summary>
        /// This is the JSON side of InterviewType: it serializes the concrete type, and its setter
        /// writes the shared backing field.
        /// </summary>
        [JsonProperty("InterviewType")]
        private InterviewType InterviewTypeValue
        {
            get { return this._interviewType as InterviewType; }
            set { this._interviewType = value; }
        }



        public static List<ProspectInterview> ProspectInterviewGet(int schoolId, int loggedInUserId, int prospectInstanceId)
        {
            // Passing a null interviewId leaves the provider call without a specific interview,
            // giving the list for the prospect instance.
            return ProspectInterviewGetAsList(schoolId, loggedInUserId, prospectInstanceId, null);
        }

        /// <summary>
        /// Returns the first row, or a new empty ProspectInterview (InterviewId null) when nothing
        /// is found. Callers therefore get an object, not null, and can check InterviewId to tell
        /// the two cases apart.
        /// </summary>
        public static ProspectInterview ProspectInterviewGet(int schoolId, int loggedInUserId, int prospectInstanceId, int interviewId)
        {
            List<ProspectInterview> intviewList = ProspectInterviewGetAsList(schoolId, loggedInUserId, prospectInstanceId, interviewId);
            ProspectInterview interview = new ProspectInterview();

            if(intviewList != null && intviewList.Count > 0)
                interview = intviewList[0];

            return interview;
        }

        /// <summary>
        /// schoolId picks the database provider, and cCBO.FillList maps its rows into
        /// ProspectInterview objects.
        /// </summary>
        private static List<ProspectInterview> ProspectInterviewGetAsList(int schoolId, int loggedInUserId, int prospectInstanceId, int? interviewId)
        {
            return cCBO.FillList<ProspectInterview>(DbProviderFactory.GetDbProvider(schoolId).ProspectInterviewGet(prospectInstanceId, interviewId));
        }
        



        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "ProspectInterview.CreateObject", cEnum.ActionType.SAVE);
            last_modify_user_id = loggedInUserId;


            // An empty AttachmentFile stands in for a null one, so the attachment reads below are
            // always safe to make.
            if (this.AttachmentFile == null)
            {
                this.AttachmentFile = new AttachmentFile();
            }

            this.AttachmentFile.Attachment = System.IO.Path.GetFileName(this.AttachmentFile.Attachment);

            // The id returned by the save is assigned before the move, because the stored file
            // name starts with it.
            InterviewId = DbProviderFactory.GetDbProvider((int)school_id).ProspectInterviewSave((IProspectInterview)this);


            //determine if attachment has been moved to temp in legacy file system and move it to ftp
            if (!string.IsNullOrEmpty(this.AttachmentFile.Attachment) && !string.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
            {
                // For example, InterviewId 7 and Attachment "notes.pdf" move the temp file to
                // "7_notes.pdf" in the interview folder.
                sellaRel.nTools.FileUtility fileUtility = new nTools.FileUtility((int)school_id, loggedInUserId);

                fileUtility.fileFuncs.MoveToFtpImages(this.AttachmentFile.AttachmentTemp, InterviewId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_" + this.AttachmentFile.Attachment, "admissions\\interview");
            }

            return InterviewId.Value;
        }



        public static void ProspectInterviewDelete(int schoolId, int loggedInUserId, int prospectInstanceId, int interviewId)
        {
            // Logs under ActionType.SAVE, and then deletes by both prospectInstanceId and
            // interviewId, passing loggedInUserId to the provider.
            cLogger.LogBLAction(schoolId, loggedInUserId, "ProspectInterview.DeleteObject", cEnum.ActionType.SAVE);
            
            DbProviderFactory.GetDbProvider(schoolId).ProspectInterviewDelete(prospectInstanceId, interviewId, loggedInUserId);

        }


        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction((int)school_id, loggedInUserId, "ProspectInterview.UpdateObject", cEnum.ActionType.SAVE);
            last_modify_user_id = loggedInUserId;


            if (this.AttachmentFile == null)
            {
                this.AttachmentFile = new AttachmentFile();
            }

            // Both names are cut to bare file names before the prefix checks, so a path in front
            // cannot hide an existing "<id>_" prefix.
            this.AttachmentFile.Attachment = System.IO.Path.GetFileName(this.AttachmentFile.Attachment);
            this.AttachmentFile.AttachmentRemove = System.IO.Path.GetFileName(this.AttachmentFile.AttachmentRemove);

            // Adds the prefix only for a fresh upload with AttachmentTemp set whose name lacks it.
            // For example, with id 7, "notes.pdf" becomes "7_notes.pdf", and "7_notes.pdf" is left
            // unchanged.
            if (!string.IsNullOrEmpty(this.AttachmentFile.Attachment))
            {
                if (!(this.AttachmentFile.Attachment.StartsWith(InterviewId.ToString() + "_", StringComparison.Ordinal)) && !string.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                {
                    this.AttachmentFile.Attachment = InterviewId.ToString() + "_" + this.AttachmentFile.Attachment;
                }
            }

            // Saves after the rename, so the database holds the same prefixed name that the move
            // below writes.
            DbProviderFactory.GetDbProvider((int)school_id).ProspectInterviewSave((IProspectInterview)this);

            //determine if attachment has been moved to temp in legacy file system and move it to ftp
            if (!string.IsNullOrEmpty(this.AttachmentFile.Attachment) || !string.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
            {
                sellaRel.nTools.FileUtility fileUtility = new nTools.FileUtility((int)school_id, loggedInUserId);

                if (!string.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
                {
                    // A removal name without the prefix gets one, so "old.pdf" with id 7 deletes
                    // "7_old.pdf" from the interview folder.
                    if (!(this.AttachmentFile.AttachmentRemove.StartsWith(InterviewId.ToString() + "_", StringComparison.Ordinal)))
                    {
                        this.AttachmentFile.AttachmentRemove = InterviewId.ToString() + "_" + this.AttachmentFile.AttachmentRemove;
                    }
                    fileUtility.fileFuncs.DeleteFile(@"admissions\interview", this.AttachmentFile.AttachmentRemove);
                }

                // The new file is moved under the name that was already prefixed before the save.
                if (!string.IsNullOrEmpty(this.AttachmentFile.Attachment) && !string.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                {
                    fileUtility.fileFuncs.MoveToFtpImages(this.AttachmentFile.AttachmentTemp, this.AttachmentFile.Attachment, "admissions\\interview");
                }
            }

            // InterviewId must hold a value here, since an update targets an interview that
            // already exists.
            return InterviewId.Value;
        }

    }
}
