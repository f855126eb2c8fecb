using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using sellaRel.nBlExceptions;
using sellaRel.nSchoolInfo;
using sellaRel.nTools;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// This class contains the data for a prospect's sending school information.
    /// </summary>
    [DataContract]
    [KnownType(typeof(SendingGrade))]
    [KnownType(typeof(TransferSchool))]
    [KnownType(typeof(AttachmentFile))]
    [KnownType(typeof(SendingSchoolType))]
    public class ProspectSendingSchool : BaseObj, IProspectSendingSchool
    {
        [DataMember]
        [DALColumn("prospect_sending_school_id")]
        public int? ProspectSendingSchoolId { get; set; }
        
        [DALColumn("user_id")]
        [DataMember]
        public int? UserId { get; set; }

        /// <summary>
        /// The school year.
        /// </summary>
        [DataMember]
        [DALColumn("school_year_label")]
        public string SchoolYearLabel { get; set; }

        [DALColumn("sending_school")]
        [DataMember]
        public string SendingSchool { get; set; }

        [DataMember]
        [DALColumn("school_type")]
        public string SchoolType { get; set; }

        [DataMember]
        [DALColumn("enrolled_from")]
        public DateTime? EnrolledFrom { get; set; }

        [DALColumn("enrolled_to")]
        [DataMember]
        public DateTime? EnrolledTo { get; set; }

        [DataMember]
        public bool? Graduated { get; set; }

        [DALColumn("transcript_received")]
        [DataMember]
        public bool? TranscriptReceived { get; set; }

        [DALColumn("leave_reason")]
        [DataMember]
        public string LeaveReason { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        [DALSubInfo(typeof(AttachmentFile))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public IAttachmentFile AttachmentFile { get; set; }

        [DataMember]
        [DALSubInfo(typeof(TransferSchool))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public quateBex.nBusObjInterfaces.nSchoolInfo.ITransferSchool TransferSchool { get; set; }

        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        [DataMember]
        [DALSubInfo(typeof(SendingSchoolType))]
        public quateBex.nBusObjInterfaces.nAdmissions.ISendingSchoolType SendingSchoolType { get; set; }

        [DataMember]
        [DALColumn("school_name_other")]
        public string SchoolNameOther { get; set; }

        [DataMember]
        public string City { get; set; }

        [DataMember]
        public string State { get; set; }
              
        [DataMember]
        public string Province { get; set; }

        [DataMember]
        public string Country { get; set; }

        [DataMember]
        [DALColumn("current_principal")]
        public string CurrentPrincipal { get; set; }

        [DALColumn("guidance_counselor")]
        [DataMember]
        public string GuidanceCounselor { get; set; }

        [DataMember]
        [DALColumn("transcript_received_date")]
        public DateTime? TranscriptReceivedDate { get; set; }

        [DataMember]
        [DALColumn("checklist_item_id")]
        public int? ChecklistItemId { get; set; }

        [DataMember]
        public float? GPA { get; set; }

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
        [DALColumn("prospect_instance_id")]
        public int? ProspectInstanceId { get; set; }

        [DALSubInfo(typeof(SendingGrade))]
        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public ISendingGrade SendingGrade { get; set; }

        /// <summary>
        /// Gets all of the ProspectSendingSchools for the specified user.
        /// </summary>
        /// <param name="schoolId">School ID number.</param>
        /// <param name="loggedInUserId">User ID number of the logged in user.</param>
        /// <param name="userId">User ID number of the user.</param>
        /// <returns>All of the ProspectSendingSchools for the specified user.</returns>
        public static List<ProspectSendingSchool> ProspectSendingSchoolGet(int schoolId, int loggedInUserId, int userId)
        {
            List<ProspectSendingSchool> our_list = ProspectSendingSchoolGetAsList(schoolId, loggedInUserId, userId, null);

            return our_list;
        }

        /// <summary>
        /// Gets the ProspectSendingSchool with the specified user and prospect sending school IDs.
        /// </summary>
        /// <param name="schoolId">School ID number.</param>
        /// <param name="loggedInUserId">User ID number of the logged in user.</param>
        /// <param name="userId">User ID number of the user.</param>
        /// <param name="prospectSendingSchoolId">The prospect sending school id. Prospect sending school ID to retrieve. If 0, returns an empty instance.</param>
        /// <returns>The ProspectSendingSchool with the specified user and prospect sending school IDs.</returns>
        public static ProspectSendingSchool ProspectSendingSchoolGet(int schoolId, int loggedInUserId, int userId, int prospectSendingSchoolId)
        {
            List<ProspectSendingSchool> our_list = ProspectSendingSchoolGetAsList(schoolId, loggedInUserId, userId, prospectSendingSchoolId);

            ProspectSendingSchool our_pss = new ProspectSendingSchool();

            if (our_list != null && our_list.Count > 0)
                our_pss = our_list[0];

            return our_pss;
        }

        private static List<ProspectSendingSchool> ProspectSendingSchoolGetAsList(int schoolId, int loggedInUserId, int userId, int? prospectSendingSchoolId)
        {
            List<ProspectSendingSchool> our_list = cCBO.FillList<ProspectSendingSchool>(DbProviderFactory.GetDbProvider(schoolId).ProspectSendingSchoolGet(prospectSendingSchoolId, userId));

            foreach (ProspectSendingSchool pss in our_list)
            {                
                if (pss.SendingSchoolType == null)
                {
                    SendingSchoolType ss = new SendingSchoolType();
                    pss.SendingSchoolType = ss;
                }
                if (pss.SendingGrade == null)
                {
                    SendingGrade sg = new SendingGrade();
                    pss.SendingGrade = sg;
                }
            }

            return our_list;
        }

        /// <summary>
        /// Validates the data before performing the data operation.
        /// </summary>
        protected void CommonValidation()
        {
            if (Graduated == null)
            {
                Graduated = false;
            }
            if (TranscriptReceived == null)
            {
                TranscriptReceived = false;
            }

            if (SchoolNameOther == null && TransferSchool == null)
            {
                throw new cBLException("School Name Other or Sending School is required.", ExceptionCode.BL_REQUIRED);
            }
        }

        /// <summary>
        /// Validates the data before performing the data operation.
        /// </summary>
        /// <param name="schoolId">School ID number.</param>
        /// <param name="loggedInUserId">User ID number of the logged in user.</param>
        protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
        {
            if(ProspectSendingSchoolId == null)
            {
                throw new cBLException("ProspectSendingSchoolId is required.", ExceptionCode.BL_REQUIRED);
            }
            CommonValidation();
        }

        /// <summary>
        /// Validates the data before performing the data operation.
        /// </summary>
        /// <param name="schoolId">School ID number.</param>
        /// <param name="loggedInUserId">User ID number of the logged in user.</param>
        protected override void NewRecordValidation(int schoolId, int loggedInUserId)
        {
            CommonValidation();
        }

        /// <summary>
        /// Saves new prospect sending school to the database.
        /// </summary>
        /// <param name="loggedInUserId">User ID number of the logged in user.</param>
        /// <returns>The new prospect sending school ID</returns>
        protected override int CreateObject(int loggedInUserId)
        {
            int our_id;

            try
            {

                last_modify_user_id = loggedInUserId;

                if (AttachmentFile == null)
                    AttachmentFile = new AttachmentFile();
                AttachmentFile.Attachment = System.IO.Path.GetFileName(AttachmentFile.Attachment);
                if (TransferSchool == null)
                    TransferSchool = new TransferSchool();
                if (SendingSchoolType == null)
                    SendingSchoolType = new SendingSchoolType();
                if (SendingGrade == null)
                    SendingGrade = new SendingGrade();

                ProspectSendingSchoolId = DbProviderFactory.GetDbProvider(school_id.Value).ProspectSendingSchoolSave(this);
                if (!string.IsNullOrEmpty(AttachmentFile.Attachment) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                {
                    FileUtility futil = new FileUtility(school_id.Value, loggedInUserId);
                    futil.fileFuncs.MoveToFtpImages(AttachmentFile.AttachmentTemp, ProspectSendingSchoolId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_" + AttachmentFile.Attachment, "admissions\\sendingschool");
                }

                our_id = ProspectSendingSchoolId.Value;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Violation of UNIQUE KEY"))
                {
                    throw new cBLException("School Name Other or Sending School has to be unique per school year.", ExceptionCode.DAL_UNIQUE);
                }
                else
                {
                    throw;
                }
            }

            return our_id;
        }

        /// <summary>
        /// Deletes a prospect sending school
        /// </summary>
        /// <param name="schoolId">School ID number.</param>
        /// <param name="loggedInUserId">User ID number of the logged in user.</param>
        /// <param name="prospectSendingSchoolId">The ProspectSendingSchoolId to remove.</param>
        /// <param name="userId">The user id.</param>
        public static void ProspectSendingSchoolDelete(int schoolId, int loggedInUserId, int prospectSendingSchoolId, int userId)
        {
            DbProviderFactory.GetDbProvider(schoolId).ProspectSendingSchoolDelete(prospectSendingSchoolId, userId, loggedInUserId);
        }

        /// <summary>
        /// Updates prospect sending school.
        /// </summary>
        /// <param name="loggedInUserId">User ID number of the logged in user.</param>
        /// <returns>Returns status</returns>
        protected override int UpdateObject(int loggedInUserId)
        {
            last_modify_user_id = loggedInUserId;

            if (AttachmentFile == null)
                AttachmentFile = new AttachmentFile();

            AttachmentFile.Attachment = System.IO.Path.GetFileName(AttachmentFile.Attachment);
            AttachmentFile.AttachmentRemove = System.IO.Path.GetFileName(AttachmentFile.AttachmentRemove);

            if (!string.IsNullOrEmpty(AttachmentFile.Attachment))
            {
                if (!AttachmentFile.Attachment.StartsWith(ProspectSendingSchoolId.Value.ToString() + "_", StringComparison.Ordinal) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                {
                    //contains only new file name
                    AttachmentFile.Attachment = ProspectSendingSchoolId.Value.ToString() + "_" + AttachmentFile.Attachment;
                } 
                //contains only original file name
                //save file name only. with 1 deep level folder, file name will stay the same. 
            }

            DbProviderFactory.GetDbProvider(school_id.Value).ProspectSendingSchoolSave(this);

            if (!string.IsNullOrEmpty(AttachmentFile.Attachment) || !string.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
            {
                FileUtility futil = new FileUtility(school_id.Value, loggedInUserId);
                if (!string.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
                {
                    if (!AttachmentFile.AttachmentRemove.StartsWith(ProspectSendingSchoolId.Value.ToString() + "_", StringComparison.Ordinal))
                    {
                        AttachmentFile.AttachmentRemove = ProspectSendingSchoolId.Value.ToString() + "_" + AttachmentFile.AttachmentRemove;
                    }
                    futil.fileFuncs.DeleteFile("admissions\\sendingschool", AttachmentFile.AttachmentRemove);
                }

                if (!string.IsNullOrEmpty(AttachmentFile.Attachment) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                {
                    //contains only original file name
                    //save file name only. with 1 deep level folder, file name will stay the same. 
                    futil.fileFuncs.MoveToFtpImages(AttachmentFile.AttachmentTemp, AttachmentFile.Attachment, "admissions\\sendingschool");
                }
            }

            return ProspectSendingSchoolId.Value;
        }
    }
}
