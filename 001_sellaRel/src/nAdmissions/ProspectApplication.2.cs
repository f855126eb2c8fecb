/*
 * Represents one prospect application and handles its storage and attached files. Static getters
 * load one or many applications through the school's DbProviderFactory provider and cCBO fill
 * helpers. CreateObject and UpdateObject, overrides of BaseObj members, log, save through
 * ProspectApplicationSave, then move or delete files under admissions\application.
 * VerifyCandidatePhoto and the VerifyApplicationImage overloads hand image files to
 * AttachmentFile.ManageAttachment under admissions\onlineapp. File names built here take the form
 * id_name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using Newtonsoft.Json;
using clEnum=clEnum.cEnum;

namespace sellaRel.nAdmissions
{
    [System.Runtime.Serialization.KnownType(typeof(AttachmentFile))]
    public class ProspectApplication : BaseObj, IProspectApplication
    {
        #region IProsepctApplication Members
        private int _prosepectApplicationId;
        [DALColumn("pk")]
        [System.Runtime.Serialization.DataMember]
        public int ProspectApplicationId
        {
            get { return _prosepectApplicationId; }
            set { _prosepectApplicationId = value; }
        }

        private int _prospectInstanceId;
        [System.Runtime.Serialization.DataMember]
        [DALColumn("prospect_instance_id")]
        public int ProspectInstanceId
        {
            get { return _prospectInstanceId; }
            set { _prospectInstanceId = value; }
        }

        private int? _formId;
        [DALColumn("form_id")]
        [System.Runtime.Serialization.DataMember]
        public int? FormId
        {
            get { return _formId; }
            set { _formId = value; }
        }

        private int _uploadSource;
        [System.Runtime.Serialization.DataMember]
        [DALColumn("upload_source")]
        public int UploadSource
        {
            get { return _uploadSource; }
            set { _uploadSource = value; }
        }

        private string _description;
        [DALColumn("description")]
        [System.Runtime.Serialization.DataMember]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        private IAttachmentFile _attachmentFile;
        [DALSubInfo(typeof(AttachmentFile))]
        [System.Runtime.Serialization.DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public IAttachmentFile AttachmentFile
        {
            get { return _attachmentFile; }
            set { _attachmentFile = value; }
        }

        private DateTime _displayDate;
        [System.Runtime.Serialization.DataMember]
        [DALColumn("display_date")]
        public DateTime DisplayDate
        {
            get { return _displayDate; }
            set { _displayDate = value; }
        }

        /// <summary>
        /// Read-only and computed on each read. It is null unless UploadSource is 0 and FormId has
        /// a value; for example, FormId 12 and ProspectApplicationId 345 give
        /// "/api/OnlineApplication/ApplicationPrint/12/345".
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string PrintUrl
        {
            get
            {
                string printUrl = null;
                if (UploadSource == 0 && FormId.HasValue)
                {
                    printUrl = "/api/OnlineApplication/ApplicationPrint/" + FormId + '/' + ProspectApplicationId;
                }
                return printUrl;
            }
        }
        #endregion

        private string _candidatePhoto;
        [DALColumn("candidate_photo")]
        [System.Runtime.Serialization.DataMember]
        public string CandidatePhoto
        {
            get
            {
                return _candidatePhoto;
            }
            set
            {
                _candidatePhoto = value;
            }
        }

        private bool _hasUserPhoto;
        [System.Runtime.Serialization.DataMember]
        [DALColumn("has_user_photo")]
        public bool HasUserPhoto
        {
            get { return _hasUserPhoto; }
            set { _hasUserPhoto = value; }
        }

        /// <summary>
        /// Returns every application of one prospect instance for that school.
        /// </summary>
        public static List<ProspectApplication> ProspectApplicationsGet(int schoolId, int prospectInstanceId)
        {
            return cCBO.FillList<ProspectApplication>(DbProviderFactory.GetDbProvider(schoolId).ProspectApplicationGet(prospectInstanceId));
        }

        /// <summary>
        /// Calls the same provider method with the named argument appId in place of the instance
        /// id, and fills one object from it.
        /// </summary>
        public static ProspectApplication ProspectApplicationGet(int schoolId, int appId)
        {
            return cCBO.FillType<ProspectApplication>(DbProviderFactory.GetDbProvider(schoolId).ProspectApplicationGet(appId: appId));
        }

        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(
                school_id.Value, loggedInUserId,
                "ProspectApplication.CreateObject",
                clEnum.ActionType.Add);

            // A missing AttachmentFile is replaced by an empty one, so the checks below can read
            // its properties.
            if (AttachmentFile == null)
            {
                AttachmentFile = new AttachmentFile();
            }

            // The save must come first, because the id it returns forms the target file name
            // below; for example, id 345 and Attachment "cv.pdf" move the temp file to
            // "345_cv.pdf".
            ProspectApplicationId = DbProviderFactory.GetDbProvider(school_id.Value).ProspectApplicationSave(this);

            // The move happens only when both the final name and the temp source are set. On this
            // path the Attachment property itself keeps its unprefixed name.
            if (!String.IsNullOrEmpty(AttachmentFile.Attachment) && !String.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
            {
                nTools.FileUtility fu = new nTools.FileUtility(school_id.Value, loggedInUserId);
                fu.fileFuncs.MoveToFtpImages(AttachmentFile.AttachmentTemp, ProspectApplicationId.ToString(CultureInfo.InvariantCulture) + "_" + AttachmentFile.Attachment, @"admissions\application");
            }

            return ProspectApplicationId;
        }

        /// <summary>
        /// Prefixes a newly uploaded attachment name with the id before saving, so the provider
        /// stores the same name the file gets. It then deletes any removed file and moves the new
        /// one, and returns the unchanged id.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(
                school_id.Value, loggedInUserId,
                "ProspectApplication.UpdateObject",
                clEnum.ActionType.Add);

            if (AttachmentFile == null)
            {
                AttachmentFile = new AttachmentFile();
            }

            if (!String.IsNullOrEmpty(AttachmentFile.Attachment))
            {
                // The prefix is added only when the name lacks it and a temp file is present, so a
                // stored name is not prefixed twice. For example, with id 345, Attachment "cv.pdf"
                // plus a temp file becomes "345_cv.pdf", while "345_cv.pdf" stays as it is.
                if (!AttachmentFile.Attachment.StartsWith(ProspectApplicationId + "_"))
                {
                    if (!String.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                    {
                        AttachmentFile.Attachment = ProspectApplicationId + "_" +AttachmentFile.Attachment;
                    }
                }
            }

            // Runs after the rename so the provider receives the prefixed name; its return value
            // is not used here.
            DbProviderFactory.GetDbProvider(school_id.Value).ProspectApplicationSave(this);

            if (!String.IsNullOrEmpty(AttachmentFile.Attachment) || !String.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
            {
                nTools.FileUtility fu = new nTools.FileUtility(school_id.Value, loggedInUserId);

                if (!String.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
                {
                    // AttachmentRemove gets the same id prefix if it lacks it, so the delete
                    // targets the stored name; for example, "old.pdf" for id 345 deletes
                    // "345_old.pdf".
                    if (!AttachmentFile.AttachmentRemove.StartsWith(ProspectApplicationId+"_"))
                    {
                        AttachmentFile.AttachmentRemove = ProspectApplicationId + "_" +AttachmentFile.AttachmentRemove;
                    }
                    // The delete runs before the move, so a replacement with the same name first
                    // removes the old copy and then places the new one.
                    fu.fileFuncs.DeleteFile(@"admissions\application", AttachmentFile.AttachmentRemove);
                }
                if (!String.IsNullOrEmpty(AttachmentFile.Attachment) && !String.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                {
                    fu.fileFuncs.MoveToFtpImages(AttachmentFile.AttachmentTemp, AttachmentFile.Attachment, @"admissions\application");
                }
            }

            return ProspectApplicationId;
        }

        /// <summary>
        /// Static, so it works from ids alone without a loaded object. It logs, then asks the
        /// school's provider to delete that application, passing the user id along.
        /// </summary>
        public static void ProspectApplicationDelete(int schoolId, int loggedInUserId, int prospectApplicationId)
        {
            cLogger.LogBLAction(
                schoolId, loggedInUserId,
                "ProspectApplication.DeleteObject",
                clEnum.ActionType.Add);

            DbProviderFactory.GetDbProvider(schoolId).ProspectApplicationDelete(prospectApplicationId, loggedInUserId);
        }

        /// <summary>
        /// Does nothing when CandidatePhoto is empty. Otherwise it passes the current name as
        /// source and id_name as target to VerifyApplicationImage with standard dimensions; for
        /// example, id 345 and "me.jpg" give "345_me.jpg". Only on success does it store the new
        /// name in CandidatePhoto and save it through ProspectApplicationDataSave with 26. On
        /// failure CandidatePhoto keeps its old value.
        /// </summary>
        public void VerifyCandidatePhoto(int schoolId, int loggedInUserId)
        {
            if (!String.IsNullOrEmpty(CandidatePhoto))
            {
                var attachment = $"{ProspectApplicationId}_{CandidatePhoto}";
                var success = VerifyApplicationImage(schoolId, loggedInUserId, CandidatePhoto, attachment, ProspectApplicationId, true);
                if (success)
                {
                    CandidatePhoto = attachment;
                    DbProviderFactory.GetDbProvider(schoolId).ProspectApplicationDataSave(ProspectApplicationId, loggedInUserId, 26, CandidatePhoto);
                }
            }
        }

        /// <summary>
        /// Convenience overload that passes sourceFile as the target as well, so the file keeps its
        /// name.
        /// </summary>
        public  static bool VerifyApplicationImage(int schoolId, int loggedInUserId, string sourceFile, int applicationId, bool useStandardDimensions = false)
        {
            return VerifyApplicationImage(schoolId, loggedInUserId, sourceFile, sourceFile, applicationId, useStandardDimensions);
        }

        /// <summary>
        /// Returns false without touching any file when sourceFile is empty. Otherwise it builds an
        /// AttachmentFile with sourceFile as the temp name and targetFile as the final name, and
        /// returns what ManageAttachment reports for the admissions\onlineapp folder.
        /// </summary>
        public static bool VerifyApplicationImage(int schoolId, int loggedInUserId, string sourceFile, string targetFile, int applicationId, bool useStandardDimensions = false)
        {
            var success = false;
            if (!String.IsNullOrEmpty(sourceFile))
            {
                AttachmentFile attachmentFile = new AttachmentFile {AttachmentTemp = sourceFile, Attachment = targetFile};
                success = attachmentFile.ManageAttachment(schoolId, loggedInUserId, @"admissions\onlineapp", true, useStandardDimensions);
            }
            return success;
        }
    }
}
