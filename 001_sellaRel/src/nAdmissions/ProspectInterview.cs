using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;

using sellaRel.nTools;

using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;



namespace sellaRel.nAdmissions
{
    /// <summary>
    /// Class ProspectInterview
    /// Used for processing Prospect Interview information
    /// </summary>

    [KnownType(typeof(AttachmentFile))]
    [KnownType(typeof(InterviewType))]
    [DataContract]
    public class ProspectInterview : BaseObj, IProspectInterview
    {
        [DataMember]
        [DALColumn("prospect_instance_id")]
        public int ProspectInstanceId { get; set; }

        [DataMember]
        [DALColumn("interview_id")] 
        [DALColumn("pk")]
        public int? InterviewId { get; set; }

        [DataMember]
        [DALColumn("display_date")]
        [DALColumn("interview_date")] 
        public DateTime? InterviewDate { get; set; }

        [DataMember]
        [DALColumn("admissions_officer_id")]
        [DALColumn("interview_by")]  
        public int? InterviewBy { get; set; }

        [DataMember]
        [DALColumn("rating")] 
        public byte? Rating { get; set; }

        [DataMember]
        [DALColumn("length_hours")] 
        public string LengthHours { get; set; }

        [DataMember]
        [DALColumn("length_minutes")] 
        public string LengthMinutes { get; set; }

        [DataMember]
        [DALSubInfo(typeof(AttachmentFile))]
        [JsonIgnore]
        public IAttachmentFile AttachmentFile { get; set; }

        [JsonProperty("AttachmentFile", TypeNameHandling = TypeNameHandling.None)]
        private AttachmentFile AttachmentFileValue
        {
            get { return this.AttachmentFile as AttachmentFile; }
            set { this.AttachmentFile = value; }
        }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        [DALColumn("interview_by_other")] 
        public string InterviewByOther { get; set; }

        [DataMember]
        public bool? Rescheduled { get; set; }

        [DataMember]
        [DALColumn("no_show")] 
        public bool? NoShow { get; set; }

        [DataMember]
        [DALColumn("checklist_item_id")] 
        public int? ChecklistItemId { get; set; }

        [DataMember]
        [DALColumn("checklist_item_status")] 
        public int? ChecklistItemStatus { get; set; }

        [DataMember]
        [DALColumn("checklist_status_description")] 
        public string ChecklistStatusDesc { get; set; }

        [DataMember]
        [DALColumn("checklist_status_date")] 
        public DateTime? ChecklistStatusDate { get; set; }

        [DataMember]
        [DALSubInfo(typeof(InterviewType))]
        [JsonIgnore]
        public IInterviewType InterviewType { get; set; }

        [JsonProperty("InterviewType", TypeNameHandling = TypeNameHandling.None)]
        private InterviewType InterviewTypeValue
        {
            get { return this.InterviewType as InterviewType; }
            set { this.InterviewType = value; }
        }

        /// <summary>
        /// Retrieve a list of all Interviews for a specific Entity
        /// </summary>
        /// <param name="schoolId">the school id</param>
        /// <param name="loggedInUserId">the login user id</param>
        /// <param name="prospectInstanceId">prospect instance id</param>
        /// <returns></returns>
        public static List<ProspectInterview> ProspectInterviewGet(int schoolId, int loggedInUserId, int prospectInstanceId)
        {
            System.Diagnostics.Debug.WriteLine("clAdmProspectInterviewGetList start");

            return ProspectInterviewGetAsList(schoolId, loggedInUserId, prospectInstanceId);
        }

        /// <summary>
        /// Retrieve a specific Interview for a specific Entity
        /// </summary>
        /// <param name="schoolId">the school id</param>
        /// <param name="loggedInUserId">the login user id</param>
        /// <param name="prospectInstanceId">prospect instance id</param>
        /// <param name="interviewId">the object id</param>
        /// <returns></returns>
        public static ProspectInterview ProspectInterviewGet(int schoolId, int loggedInUserId, int prospectInstanceId, int interviewId)
        {
            System.Diagnostics.Debug.WriteLine("clAdmProspectInterviewGet start");

            List<ProspectInterview> clInterviews = ProspectInterviewGetAsList(schoolId, loggedInUserId, prospectInstanceId, interviewId);
            ProspectInterview anObjType = new ProspectInterview();

            if (clInterviews != null && clInterviews.Count > 0)
                anObjType = clInterviews[0];

            return anObjType;
        }

        private static List<ProspectInterview> ProspectInterviewGetAsList(int schoolId, int loggedInUserId, int prospectInstanceId, int? interviewId = null)
        {
            var tbl = DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillList<ProspectInterview>(tbl.ProspectInterviewGet(prospectInstanceId, interviewId));
        }

        protected override int CreateObject(int loggedInUserId)
        {
            System.Diagnostics.Debug.WriteLine("clAdmProspectInterview/CreateObject");
            base.last_modify_user_id = loggedInUserId;

            if (this.AttachmentFile == null)
            {
                this.AttachmentFile = new AttachmentFile();
            }

            this.InterviewId = DbProviderFactory.GetDbProvider((int)this.school_id).ProspectInterviewSave(this);

            if (IsPlainFileName(this.AttachmentFile.Attachment) && !String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
            {
                //  rename the attachment file name to include the primary key
                //  e.g. [primary key]_ + [file name] 100_test.txt

                //  copy the file from the file server into the admissions->interview folder
                //  and rename the file to include the primary key
                FileUtility clFU = new FileUtility((int)this.school_id, loggedInUserId);

                clFU.fileFuncs.MoveToFtpImages(this.AttachmentFile.AttachmentTemp, InterviewId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_" + this.AttachmentFile.Attachment, @"admissions\interview");
            }


            return this.InterviewId.Value;
        }

        public static void ProspectInterviewDelete(int schoolId, int loggedInUserId, int prospectInstanceId, int interviewId)
        {
            var tblVar = DbProviderFactory.GetDbProvider(schoolId);
            tblVar.ProspectInterviewDelete(prospectInstanceId: prospectInstanceId, interviewId: interviewId, loggedInUserId: loggedInUserId);
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            System.Diagnostics.Debug.WriteLine("clAdmProspectInterview/UpdateObject");
            base.last_modify_user_id = loggedInUserId;

            if (this.AttachmentFile == null)
            {
                this.AttachmentFile = new AttachmentFile();
            }

            //+ the attachment file process is the field has value, and field does not start with the id prefix
            if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment))
            {
                if (!this.AttachmentFile.Attachment.StartsWith(InterviewId.ToString() + "_", StringComparison.Ordinal) && !String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                {
                    //  rename the attachment file name to include the primary key
                    //  e.g. [primary key]_ + [file name] 100_test.txt
                    this.AttachmentFile.Attachment = InterviewId.ToString() + "_" + this.AttachmentFile.Attachment;
                }
            }

            //  no need to put inside a transaction as update just has one table
            DbProviderFactory.GetDbProvider((int)this.school_id).ProspectInterviewSave(this);

            if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment) || !String.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
            {
                FileUtility clFU = new FileUtility((int)this.school_id, loggedInUserId);

                //+ if the prefix is missing from the remove field, add it
                //+ then delete the file
                if (!String.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
                {
                    if (!this.AttachmentFile.AttachmentRemove.StartsWith(InterviewId.ToString() + "_", StringComparison.Ordinal))
                    {
                        //  the stored file name includes the primary key
                        //  e.g. [primary key]_ + [file name] 100_test.txt
                        this.AttachmentFile.AttachmentRemove = InterviewId.ToString() + "_" + this.AttachmentFile.AttachmentRemove;
                    }
                    if (IsPlainFileName(this.AttachmentFile.AttachmentRemove))
                        clFU.fileFuncs.DeleteFile(@"admissions\interview", this.AttachmentFile.AttachmentRemove);
                }

                //+ if anything has a length, then move the file, just in case it does not exist
                //+ MoveToFtpImages will take that into consideration
                if (IsPlainFileName(this.AttachmentFile.Attachment) && !String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                    clFU.fileFuncs.MoveToFtpImages(this.AttachmentFile.AttachmentTemp, this.AttachmentFile.Attachment, @"admissions\interview");
            }

            return this.InterviewId.Value;
        }

        private static bool IsPlainFileName(string name)
        {
            return !String.IsNullOrEmpty(name)
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && name != "."
                && name != "..";
        }
    }
}
