/*
 * Lists the files that applicants have uploaded against admissions checklist items and processes a
 * chosen set of them. SubmittedFilesListGet gives the summary per applicant, and
 * SubmittedDetailGet gives the files for one prospect instance. ProcessFiles sends the chosen
 * uploads and their new statuses to the database as XML. It then moves each returned file out of
 * the shared checklist folder. Test, interview, school, age verification and education support
 * files go into a folder per type. Any other file goes through the prospect photo process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Runtime.Serialization;

using clEnum.cEnum;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;
using clFileUtils.nLocal;
using Newtonsoft.Json;

namespace sellaRel.nAdmissions.ProcessFiles
{
    [DataContract(Namespace = "")]
    public class SubmittedDetail : BaseObj
    {
        /// <summary>
        /// This is the source folder under each school's ftp folder for both move paths. Files are
        /// taken from here whether they go to a typed folder or to the photo process.
        /// </summary>
        const string FILEPATH = @"admissions\prospectchecklist";


        [DataMember]
        [DALColumn("checklist_name")]
        public string ChecklistName { get; set; }

        [DataMember]
        [DALColumn("checklist_item_name")]
        public string ChecklistItemName { get; set; }

        [DataMember]
        [DALColumn("checklist_item_id")]
        public int ChecklistItemId { get; set; }

        [DALColumn("adm_checklist_item_status_id")]
        [DataMember]
        public int ChecklistItemStatusId { get; set; }

        [DataMember]
        [DALColumn("status_description")]
        public string StatusDescription { get; set; }

        [DALColumn("upload_date")]
        [DataMember]
        public DateTime UploadDate { get; set; }

        [DALColumn("prospect_instance_id")]
        [DataMember]
        public int ProspectInstanceId { get; set; }

        [DALColumn("upload_by_user_id")]
        [DataMember]
        public int UploadUserId { get; set; }

        [DALColumn("uploaded_by")]
        [DataMember]
        public string UploadedBy { get; set; }

        /// <summary>
        /// Has no DALColumn, so the caller must set it. GetFilesXml sends it as UploadId to pick
        /// out the upload being processed.
        /// </summary>
        [DataMember]
        public int Pk { get; set; }

        [DALColumn("data_collection_type_id")]
        [DataMember]
        public int? DataCollectionTypeId { get; set; }

        [DALColumn("data_collection_pk")]
        [DataMember]
        public int? DataCollectionPk { get; set; }

        [DALColumn("data_collection_attachment_ind")]
        [DataMember]
        public bool DataCollectionAttachment { get; set; }

        /// <summary>
        /// This is the file name returned by the processing call, and it becomes the target name in
        /// MoveToDestination. It is not a DataMember.
        /// </summary>
        [DALColumn("processed_attachment")]
        public string ProcessedAttachment { get; set; }

        [DALSubInfo(typeof(AttachmentFile))]
        [JsonIgnore]
        [DataMember]
        public IAttachmentFile AttachmentFile { get; set; }

        /// <summary>
        /// Json.NET reads and writes the concrete AttachmentFile under the name "AttachmentFile"
        /// through this private property, because the interface-typed property is ignored by JSON.
        /// The getter returns null if the interface holds some other implementation.
        /// </summary>
        [JsonProperty("AttachmentFile")]
        private AttachmentFile AttachmentFileData
        {
            get { return this.AttachmentFile as AttachmentFile; }
            set { this.AttachmentFile = value; }
        }

        public static List<SubmittedDetail> SubmittedDetailGet(int schoolId, int loggedInUserId, int prospectInstanceId)
        {
            List<SubmittedDetail> detail = cCBO.FillList<SubmittedDetail>(((IDbDataProviderForAdmProcessFile)DbProviderFactory.GetDbProvider(schoolId)).ProspectChecklistFilesDetailGet(prospectInstanceId)); return detail;
        }

        /// <summary>
        /// The action is logged before any input is checked. The method returns 0 in every case. A
        /// null or empty list does no database or file work.
        /// </summary>
        public static int ProcessFiles(int schoolId, int loggedInUserId, int? prospectInstanceId, List<SubmittedDetail> submittedFiles)
        {
            // Log action
            cLogger.LogBLAction(schoolId, loggedInUserId, "SubmittedDetail.ProcessFiles", ActionType.Update);
            if (submittedFiles != null && submittedFiles.Count > 0)
            {

                // A null or zero prospect instance falls back to the first file's
                // ProspectInstanceId. Every file is then processed under that one instance.
                if (prospectInstanceId.GetValueOrDefault(0) == 0) prospectInstanceId = submittedFiles[0].ProspectInstanceId;

                string filesXml = GetFilesXml(submittedFiles);
                // Only the rows returned by the provider are moved, not the list that was passed
                // in, so files the database does not return stay in the checklist folder.
                List<SubmittedDetail> processedFiles = cCBO.FillList<SubmittedDetail>(((IDbDataProviderForAdmProcessFile)DbProviderFactory.GetDbProvider(schoolId)).ProspectChecklistFilesProcess((int)prospectInstanceId, loggedInUserId, filesXml));
                List<int> prospectFileIds = new List<int> { (int)DataCollectionType.Test, (int)DataCollectionType.Interview, (int)DataCollectionType.School, (int)DataCollectionType.AgeVerification, (int)DataCollectionType.EduSupport };
                foreach (SubmittedDetail file in processedFiles)
                {
                    // The five types in prospectFileIds are exactly the cases in
                    // MoveProspectFile's switch. Every other type, including family photos, goes
                    // to MoveFamilyPhoto.
                    if (prospectFileIds.Contains((int)file.DataCollectionTypeId)) MoveProspectFile(schoolId, loggedInUserId, file);
                    else MoveFamilyPhoto(schoolId, loggedInUserId, file);
                }
            }
            return 0;
        }

        private static string GetFilesXml(List<SubmittedDetail> prospectFiles)
        {
            XElement returnVal = new XElement("files");

            foreach (var file in prospectFiles)
            {
                XElement x = new XElement("file");
                x.SetAttributeValue("UploadId", file.Pk);
                x.SetAttributeValue("ItemStatusId", file.ChecklistItemStatusId);
                returnVal.Add(x);
            }
            return returnVal.ToString();
        }

        private static void MoveProspectFile(int schoolId, int loggedInUserId, SubmittedDetail file)
        {
            string folderPath = null;
            // The type comes from the processed row. It picks the destination folder under the
            // school's ftp folder.
            switch ((DataCollectionType)file.DataCollectionTypeId)
            {
                case DataCollectionType.Interview:
                    folderPath = @"admissions\interview";
                    break;
                case DataCollectionType.Test:
                    folderPath = @"admissions\test";
                    break;
                case DataCollectionType.School:
                    folderPath = @"admissions\sendingschool";
                    break;
                case DataCollectionType.AgeVerification:
                    folderPath = @"admissions\ageverification";
                    break;
                case DataCollectionType.EduSupport:
                    folderPath = @"admissions\edusupport";
                    break;
            }
            MoveToDestination(schoolId, file.AttachmentFile.Attachment, FILEPATH, file.ProcessedAttachment, folderPath);
        }

        /// <summary>
        /// Paths are joined as ftpPath + schoolId + "\" + folder + "\" + name. For example, school
        /// 12 moving a.pdf gives ftpPath + "12\admissions\prospectchecklist\a.pdf" as the source.
        /// The target folder is created if it is missing.
        /// </summary>
        private static void MoveToDestination(int schoolId, string sourceName, string sourceDir, string targetName, string targetDir)
        {
            string source = cTools.ftpPath + schoolId.ToString() + "\\" + sourceDir + @"\" + sourceName;
            string destinationFolder = cTools.ftpPath + schoolId.ToString() + "\\" + targetDir;
            string destination = destinationFolder + "\\" + targetName;
            if (!System.IO.Directory.Exists(destinationFolder)) System.IO.Directory.CreateDirectory(destinationFolder);
            // File.Move throws if the destination already exists, so any file already there is
            // deleted first and replaced.
            if (System.IO.File.Exists(destination)) System.IO.File.Delete(destination);
            System.IO.File.Move(source, destination);
        }

        private static void MoveFamilyPhoto(int schoolId, int loggedInUserId, SubmittedDetail file)
        {
            // There was too much code to duplicate for the ProcessPhoto on Photo file, so added this process to quickly move the source to the
            // temp directory, then build a AdmissionPhotoItem and force to use the ProcessSinglePhoto. 
            Prospect prospect = new Prospect { ProspectInstanceId = file.ProspectInstanceId, school_id = schoolId };
            AdmissionPhotoItem photo = new AdmissionPhotoItem { large_filename = file.AttachmentFile.Attachment };
            cFile fileTools = new cFile(schoolId, loggedInUserId);
            // The upload must be moved before ProcessSinglePhoto runs, because the photo item only
            // carries the file name.
            fileTools.MoveToTemp(file.AttachmentFile.Attachment, FILEPATH);
            prospect.ProcessSinglePhoto(loggedInUserId, null, photo);

        }
    }

    public class SubmittedFiles : BaseObj
    {
        [DataMember]
        [DALColumn("checklist_name")]
        public string ChecklistName { get; set; }

        [DataMember]
        [DALColumn("applicant_name")]
        public string ApplicantName { get; set; }

        [DALColumn("upload_date")]
        [DataMember]

        public DateTime UploadDate { get; set; }

        [DALColumn("prospect_instance_id")]
        [DataMember]
        public int? ProspectInstanceId { get; set; }

        [DALColumn("user_id")]
        [DataMember]
        public int? UserId { get; set; }

        [DALColumn("entering_year")]
        [DataMember]
        public string EnteringYear { get; set; }

        [DALColumn("entering_grade")]
        [DataMember]
        public string EnteringGrade { get; set; }

        [DALColumn("file_count")]
        [DataMember]
        public int FileCount { get; set; }

        /// <summary>
        /// Returns one summary row per applicant, with checklist, entering year and grade, and file
        /// count. The logged-in user id is not passed on to the provider.
        /// </summary>
        public static List<SubmittedFiles> SubmittedFilesListGet(int schoolId, int loggedInUserId)
        {
            List<SubmittedFiles> detail = cCBO.FillList<SubmittedFiles>(((IDbDataProviderForAdmProcessFile)DbProviderFactory.GetDbProvider(schoolId)).ProspectChecklistFilesGet()); return detail;
        }

    }
}
