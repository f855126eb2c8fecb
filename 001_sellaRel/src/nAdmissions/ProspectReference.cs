using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;
using sellaRel.nTools;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using quateBex.nDalInterfaces;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// This class contains the data to edit a the prospect's reference(s) on the staff side.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ReferenceType))]
    [KnownType(typeof(AttachmentFile))]
    public class ProspectReference : BaseObj, IProspectReference
    {
        [DALColumn("prospect_instance_id")]
        [DataMember]
        public int ProspectInstanceId { get; set; }

        [DALColumn("reference_id")]
        [DALColumn("pk")]
        [DataMember]
        public int? ReferenceId { get; set; }

        [DALColumn("reference_date")]
        [DataMember]
        [DALColumn("display_date")]
        public DateTime ReferenceDate { get; set; }

        [DataMember]
        [DALColumn("reference_name")]
        public string ReferenceName { get; set; }

        [DALColumn("relationship_years")]
        [DataMember]
        public int? RelationshipYears { get; set; }

        [DALColumn("relationship_months")]
        [DataMember]
        public int? RelationshipMonths { get; set; }

        [DataMember]
        public byte? Rating { get; set; }

        [DALColumn("email_address")]
        [DataMember]
        public string EmailAddress { get; set; }

        [DataMember]
        [DALColumn("phone_number")]
        public string PhoneNumber { get; set; }

        [DataMember]
        public string AddressLine1 { get; set; }

        [DataMember]
        public string AddressLine2 { get; set; }

        [DataMember]
        public string City { get; set; }

        [DataMember]
        public string State { get; set; }

        [DataMember]
        public string Zip { get; set; }

        [DataMember]
        public string Country { get; set; }

        [DALColumn("checklist_item_id")]
        [DataMember]
        public int? ChecklistItemId { get; set; }

        [DataMember]
        [DALColumn("checklist_item_status")]
        public int? ChecklistItemStatus { get; set; }

        [DALSubInfo(typeof(AttachmentFile))]
        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public IAttachmentFile AttachmentFile { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        [DALSubInfo(typeof(ReferenceType))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public quateBex.nBusObjInterfaces.nAdmissions.IReferenceType ReferenceType { get; set; }

        [DALColumn("reference_type_detail")]
        [DataMember]
        public string ReferenceTypeDetail { get; set; }

        /// <summary>
        /// Gets all of the prospect refernces associated with the specified prospect.
        /// </summary>
        /// <param name="schoolId">School ID number.</param>
        /// <param name="loggedInUserId">User ID number of the logged in user.</param>
        /// <param name="prospectInstanceId">The prospect instance id.</param>
        /// <returns>All of the prospect referneces assocaited with the specified prospect.</returns>
        public static List<ProspectReference> ProspectReferenceGet(int schoolId, int loggedInUserId, int prospectInstanceId)
        {
            List<ProspectReference> the_refs = cCBO.FillList<ProspectReference>(DbProviderFactory.GetDbProvider(schoolId).ProspectReferenceGet(prospectInstanceId));

            return the_refs;
        }

        /// <summary>
        /// Gets the prospect reference associated with the specified prospect instance ID and reference ID.
        /// </summary>
        /// <param name="schoolId">School ID number.</param>
        /// <param name="loggedInUserId">User ID number of the logged in user.</param>
        /// <param name="prospectInstanceId">The prospect instance id.</param>
        /// <param name="referenceId">The reference id.</param>
        /// <returns>The prospect reference associated with the specified prospect instance ID and reference ID.</returns>
        public static ProspectReference ProspectReferenceGet(int schoolId, int loggedInUserId, int prospectInstanceId, int referenceId)
        {
            ProspectReference the_ref = cCBO.FillType<ProspectReference>(DbProviderFactory.GetDbProvider(schoolId).ProspectReferenceGet(prospectInstanceId, referenceId));

            return the_ref;
        }

        /// <summary>
        /// Saves new prospect reference to the database.
        /// </summary>
        /// <param name="loggedInUserId">User ID number of the logged in user.</param>
        /// <returns>The prospect reference ID</returns>
        protected override int CreateObject(int loggedInUserId)
        {
            last_modify_user_id = loggedInUserId;

            if (AttachmentFile == null)
                AttachmentFile = new AttachmentFile();

            AttachmentFile.Attachment = System.IO.Path.GetFileName(AttachmentFile.Attachment);

            ReferenceId = DbProviderFactory.GetDbProvider(school_id.Value).ProspectReferenceSave(this);

            if (!string.IsNullOrEmpty(AttachmentFile.Attachment) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
            {
                FileUtility futil = new FileUtility(school_id.Value, loggedInUserId);
                futil.fileFuncs.MoveToFtpImages(AttachmentFile.AttachmentTemp, ReferenceId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_" + AttachmentFile.Attachment, "admissions\\reference");
            }

            return ReferenceId.Value;
        }

        /// <summary>
        /// Deletes a prospect reference
        /// </summary>
        /// <param name="schoolId">School ID number.</param>
        /// <param name="loggedInUserId">User ID number of the logged in user.</param>
        /// <param name="prospectInstanceId">The prospect instance id.</param>
        /// <param name="referenceId">The reference id to remove.</param>
        public static void ProspectReferenceDelete(int schoolId, int loggedInUserId, int prospectInstanceId, int referenceId)
        {
            DbProviderFactory.GetDbProvider(schoolId).ProspectReferenceDelete(prospectInstanceId, referenceId, loggedInUserId);
        }

        /// <summary>
        /// Updates prospect reference.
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
                if (!AttachmentFile.Attachment.StartsWith(ReferenceId.ToString() + "_", StringComparison.Ordinal) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                {
                    //contains only new file name
                    AttachmentFile.Attachment = ReferenceId.ToString() + "_" + AttachmentFile.Attachment;
                }
                //contains only original file name
                //save file name only. with 1 deep level folder, file name will stay the same. 
            }

            DbProviderFactory.GetDbProvider(school_id.Value).ProspectReferenceSave(this);

            if (!string.IsNullOrEmpty(AttachmentFile.Attachment) || !string.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
            {
                FileUtility futil = new FileUtility(school_id.Value, loggedInUserId);
                if (!string.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
                {
                    if (!AttachmentFile.AttachmentRemove.StartsWith(ReferenceId.ToString() + "_", StringComparison.Ordinal))
                    {
                        AttachmentFile.AttachmentRemove = ReferenceId.ToString() + "_" + AttachmentFile.AttachmentRemove;
                    }
                    futil.fileFuncs.DeleteFile("admissions\\reference", AttachmentFile.AttachmentRemove);
                }

                if (!string.IsNullOrEmpty(AttachmentFile.Attachment) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                {
                    //contains only original file name
                    //save file name only. with 1 deep level folder, file name will stay the same. 
                    futil.fileFuncs.MoveToFtpImages(AttachmentFile.AttachmentTemp, AttachmentFile.Attachment, "admissions\\reference");
                }
            }
            return ReferenceId.Value;
        }
    }
}
