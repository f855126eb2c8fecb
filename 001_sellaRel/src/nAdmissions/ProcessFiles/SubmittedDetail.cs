/*
 * Lists the checklist files a prospect has uploaded and processes a chosen set of them.
 * ProcessFiles sends the selection to the database as XML, gets back the processed rows and moves
 * each attachment out of the checklist upload folder. Rows of the listed document types go to a
 * per-type admissions folder under their processed name; any other row is treated as a family
 * photo and handed to Prospect.ProcessSinglePhoto. The AttachmentFile property reaches Json.NET
 * through a private wrapper with a concrete type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using quateBex;
using Newtonsoft.Json;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;

namespace sellaRel.nAdmissions.ProcessFiles
{
    [DataContract(Namespace = "")]
    public class SubmittedDetail : BaseObj
    {
        /// <summary>
        /// Source folder for every file move in this class.
        /// </summary>
        private const string FILEPATH = @"admissions\prospectchecklist";

        [DataMember]
        [DALColumn("checklist_name")]
        public string ChecklistName { get; set; }
        [DALColumn("checklist_item_name")]
        [DataMember]
        public string ChecklistItemName { get; set; }
        [DALColumn("checklist_item_id")]
        [DataMember]
        public int ChecklistItemId { get; set; }
        [DALColumn("adm_checklist_item_status_id")]
        [DataMember]
        public int ChecklistItemStatusId { get; set; }
        [DALColumn("status_description")]
        [DataMember]
        public string StatusDescription { get; set; }
        [DALColumn("upload_date")]
        [DataMember]
        public DateTime UploadDate { get; set; }
        [DALColumn("prospect_instance_id")]
        [DataMember]
        public int ProspectInstanceId { get; set; }
        [DataMember]
        [DALColumn("upload_by_user_id")]
        public int UploadUserId { get; set; }
        [DataMember]
        [DALColumn("uploaded_by")]
        public string UploadedBy { get; set; }
        [DataMember]
        public int Pk { get; set; }
        [DataMember]
        [DALColumn("data_collection_type_id")]
        public int? DataCollectionTypeId { get; set; }
        [DataMember]
        [DALColumn("data_collection_pk")]
        public int? DataCollectionPk { get; set; }
        [DataMember]
        [DALColumn("checklist_recommend_id")]
        public int? ChecklistRecommendId { get; set;  }
        [DataMember]
        [DALColumn("data_collection_attachment_ind")]
        public bool DataCollectionAttachment { get; set;  }
        /// <summary>
        /// Not a DataMember, so it comes only from the database row; it is used as the target file
        /// name.
        /// </summary>
        [DALColumn("processed_attachment")]
        public string ProcessedAttachment { get; set; }
        [DALSubInfo(typeof(AttachmentFile))]
        [JsonIgnore]
        [DataMember]
        public IAttachmentFile AttachmentFile { get; set; }

        /// <summary>
        /// Json.NET cannot create an interface, so the interface property is ignored and this
        /// private concrete property carries it under the same JSON name. If AttachmentFile holds
        /// some other IAttachmentFile type, the getter returns null and it serializes as null.
        /// </summary>
        [JsonProperty("AttachmentFile")]
        private AttachmentFile AttachmentFileJson
        {
            get { return AttachmentFile as AttachmentFile; }
            set { AttachmentFile = value; }
        }


        /// <summary>
        /// Get list of submitted prospect checklist forms/files.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="prospectInstanceId"></param>
        /// <returns></returns>
        public static List<SubmittedDetail> SubmittedDetailGet(int schoolId, int loggedInUserId, int prospectInstanceId)
        {
            List<SubmittedDetail> prospectFiles = cCBO.FillList<SubmittedDetail>(DbProviderFactory.GetDbProvider(schoolId).ProspectChecklistFilesDetailGet(prospectInstanceId));

            return prospectFiles;
        }

        public static int ProcessFiles(int schoolId, int loggedInUserId, int? prospectInstanceId, List<SubmittedDetail> submittedFiles)
        {
            // A null or empty list does nothing and still returns 0.
            if (submittedFiles != null && submittedFiles.Count > 0)
            {
                // ensure we have at least one item
                if ((prospectInstanceId ?? 0) == 0)
                {
                    prospectInstanceId = submittedFiles[0].ProspectInstanceId; // set the id if not set already
                }

                string xmlFiles = GetFilesXml(submittedFiles);
                // The rows the provider returns, not the input list, drive the moves below, so
                // their DataCollectionTypeId, AttachmentFile and ProcessedAttachment are the
                // values used.
                List<SubmittedDetail> processedFiles = cCBO.FillList<SubmittedDetail>(DbProviderFactory.GetDbProvider(schoolId).ProspectChecklistFilesProcess((int)prospectInstanceId, loggedInUserId, xmlFiles));

                // check for upload file we have to physically process and move to file location
                // 2 = test
                // 4 = reference
                // 7 = interview
                // 11 = previous school
                // 15 = proof of age
                // 16 = EdSupport
                List<int> dataCollectionTypesToProcess = new List<int>() { 2, 4, 7, 11, 15, 16 };

                foreach(SubmittedDetail item in processedFiles)
                {
                    // A null DataCollectionTypeId throws InvalidOperationException at the cast. A
                    // type not in the list, such as 9, goes to MoveFamilyPhoto.
                    if(dataCollectionTypesToProcess.Contains((int)item.DataCollectionTypeId))
                    {
                        MoveProspectFile(schoolId, loggedInUserId, item);
                    }
                    else
                    {
                        // copy Family photo
                        MoveFamilyPhoto(schoolId, loggedInUserId, item);
                    }
                }
            }

            // The method returns 0 on every path.
            return 0;
        }

        private static string GetFilesXml(List<SubmittedDetail> prospectFiles)
        {
            System.Xml.Linq.XElement xmlOut = new System.Xml.Linq.XElement("files"); // initial element creation

            foreach (SubmittedDetail file in prospectFiles)
            {
                // add prospect and user info records
                System.Xml.Linq.XElement record = new System.Xml.Linq.XElement("file");
                record.SetAttributeValue("UploadId", file.Pk);
                record.SetAttributeValue("ItemStatusId", file.ChecklistItemStatusId);
                if (file.ChecklistRecommendId.HasValue)
                {
                    record.SetAttributeValue("RecommendId", file.ChecklistRecommendId);
                }
              
                xmlOut.Add(record);
            }

            return xmlOut.ToString();
        }
        /// <summary>
        /// Move attachment file based on documents type.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="file"></param>
        private static void MoveProspectFile(int schoolId, int loggedInUserId, SubmittedDetail file)
        {
            // move document based on type
            string destPath = null; // no default
            // Only the six listed types get a folder, and ProcessFiles calls this method only for
            // those, so destPath is set. .Value throws if the id is null.
            switch (file.DataCollectionTypeId.Value)
            {
                case 2: destPath = @"admissions\test"; break; // test
                case 4: destPath = @"admissions\reference"; break; // reference
                case 7: destPath = @"admissions\interview"; break; // interview
                case 11: destPath = @"admissions\sendingschool"; break; // previous school
                case 15: destPath = @"admissions\ageverification"; break; // proof of age
                case 16: destPath = @"admissions\edusupport"; break; // EdSupport
            }
            // The source keeps its uploaded name under FILEPATH while the target uses
            // ProcessedAttachment, so the move also renames the file.
            MoveToDestination(schoolId, file.AttachmentFile.Attachment, FILEPATH, file.ProcessedAttachment, destPath);
        }

        private static void MoveToDestination(int schoolId, string sourceName, string sourceDir, string targetName, string targetDir)
        {
            clUtilities.Storage.FileSystem FS = new clUtilities.Storage.FileSystem(schoolId, 0);
            // For example, source "a.pdf" and type 4 move admissions\prospectchecklist\a.pdf to
            // admissions\reference\ followed by the processed name.
            FS.MovePrivate(sourceDir + @"\" + sourceName, targetDir + @"\" + targetName);
        }

        private static void MoveFamilyPhoto(int schoolId, int loggedInUserId, SubmittedDetail file)
        {
            Prospect newProspect = new Prospect()
            {
                ProspectInstanceId = file.ProspectInstanceId,
                school_id = schoolId
            };
            
            AdmissionPhotoItem existingPhoto = new AdmissionPhotoItem()
            {
                large_filename = file.AttachmentFile.Attachment
            };
            
            // copy file to up image form and temp dir
            clFileUtils.nLocal.cFile localFiles = new clFileUtils.nLocal.cFile(schoolId, loggedInUserId);
            // The move to temp comes before ProcessSinglePhoto, which gets null for the existing
            // photo and the uploaded name as the new one.
            localFiles.MoveToTemp(file.AttachmentFile.Attachment, FILEPATH);
            
            newProspect.ProcessSinglePhoto(loggedInUserId, null, existingPhoto);
        }
    }
}
