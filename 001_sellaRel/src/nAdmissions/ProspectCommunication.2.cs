/*
 * Keeps the log of contacts made with one admissions prospect, each with an optional attached
 * file, a delivery method and a link to a mail merge log. The list getter loads the rows into a
 * DataTable so it can both fill objects and read each row's delivery type name; the single getter
 * also loads the linked MailMergeJob. CreateObject writes a mail merge log entry, then the
 * communication record, and only then moves the staged attachment into admissions\communication
 * under a name prefixed with the new communication id and an underscore. UpdateObject applies the
 * same prefix rule to added and removed files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using sellaRel.nTools;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;
using clUtility = sellaRel.nTools.FileUtility;
using System.Globalization;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// KnownType entries let DataContract serialization handle the concrete classes behind the
    /// interface-typed properties and the mail merge job.
    /// </summary>
    [KnownType(typeof(MailMergeJob))]
    [KnownType(typeof(AttachmentFile))]
    [KnownType(typeof(DeliveryMethodType))]
    public class ProspectCommunication : BaseObj, IProspectCommunication
    {
        int _prospectInstanceId;
        int _userId;
        int _appCategoryId;
        int? _communicationId;
        int? _jobId;
        int? _commLogId;
        int? _checkListItemId;
        DateTime? _contactDate;
        int? _contactBy;
        string _subject;
        string _comment;
        IAttachmentFile _attachmentFile;
        IDeliveryMethodType _deliveryMethodType;
        MailMergeJob _mailMergeJob;
        #region Attributes and DB Columns
        [DataMember]
        [DALColumn("prospect_instance_id")]
        public int ProspectInstanceId { get { return _prospectInstanceId; } set { _prospectInstanceId = value; } }
        [DALColumn("user_id")]
        [DataMember]
        public int UserId { get { return _userId; } set { _userId = value; } }
        [DataMember]
        [DALColumn("app_category_id")]
        public int AppCategoryId { get { return _appCategoryId; } set { _appCategoryId = value; } }
        /// <summary>
        /// Carries both the pk and communication_id column names; the list getter also reads the pk
        /// column on its own to match rows to objects.
        /// </summary>
        [DataMember]
        [DALColumn("pk")]
        [DALColumn("communication_id")]
        public int? CommunicationId { get { return _communicationId; } set { _communicationId = value; } }
        [DALColumn("job_id")]
        [DataMember]
        public int? JobId { get { return _jobId; } set { _jobId = value; } }
        [DataMember]
        [DALColumn("comm_log_id")]
        public int? CommLogId { get { return _commLogId; } set { _commLogId = value; } }
        [DALColumn("checklist_item_id")]
        [DataMember]
        public int? ChectListItemId { get { return _checkListItemId; } set { _checkListItemId = value; } }
        /// <summary>
        /// Tied to two column names, display_date and contact_date, in the same way as
        /// CommunicationId.
        /// </summary>
        [DataMember]
        [DALColumn("display_date")]
        [DALColumn("contact_date")]
        public DateTime? ContactDate { get { return _contactDate; } set { _contactDate = value; } }
        [DALColumn("contact_by")]
        [DataMember]
        public int? ContactBy { get { return _contactBy; } set { _contactBy = value; } }
        [DALColumn("short_description")]
        [DataMember]
        [DALColumn("subject")]
        public string Subject { get { return _subject; } set { _subject = value; } }
        [DataMember]
        [DALColumn("comment")]
        public string Comment { get { return _comment; } set { _comment = value; } }
        [DALSubInfo(typeof(AttachmentFile))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DataMember]
        public IAttachmentFile AttachmentFile { get { return _attachmentFile; } set { _attachmentFile = value; } }
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DataMember]
        [DALSubInfo(typeof(DeliveryMethodType))]
        public IDeliveryMethodType DeliveryMethodType { get { return _deliveryMethodType; } set { _deliveryMethodType = value; } }
        /// <summary>
        /// Has no DALColumn or DALSubInfo attribute; only the single-record getter fills it, and
        /// CreateObject reads its TemplateId.
        /// </summary>
        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public MailMergeJob MailMergeJob { get { return _mailMergeJob; } set { _mailMergeJob = value; } }

        #endregion

        /// <summary>
        /// The reader is loaded into a DataTable because the rows are needed twice: once through
        /// CreateDataReader for FillList, and once directly for type_short_description, which
        /// becomes the DeliveryMethodType name. A null reader leaves the table empty and yields an
        /// empty list.
        /// </summary>
        public static List<ProspectCommunication> ProspectCommunicationGet(int schoolId, int loggedInUserId, int prospectInstanceId)
        {
            DataTable _dt = new DataTable();
            var dp = DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForAdmissions;

            using (IDataReader _dr = dp.ProspectCommunicationGet(prospectInstanceId))
            {
                if (_dr != null)
                {
                    _dt.Load(_dr);
                }
            }
            List<ProspectCommunication> _files = new List<ProspectCommunication>();
            quateBex.cList<ProspectCommunication> _communicationList = cCBO.FillList<ProspectCommunication>(_dt.CreateDataReader(), false);
            foreach (var _c in _communicationList)
            {
                // Scans every row for each communication, so when several rows share a pk the last
                // one sets the name; the new DeliveryMethodType carries only Name.
                foreach (DataRow _dr in _dt.Rows)
                {
                    if (_c.CommunicationId == Convert.ToInt32(_dr["pk"]))
                    {
                        DeliveryMethodType _d = new DeliveryMethodType();
                        _d.Name = _dr["type_short_description"].ToString();
                        _c.DeliveryMethodType = _d;
                    }

                }
                _files.Add(_c);
            }

            return _files;
        }

        public static ProspectCommunication ProspectCommunicationGet(int schoolId, int loggedInUserId, int prospectInstanceId, int communicationId)
        {
            var dp = DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForAdmissions;
            var _file = cCBO.FillType<ProspectCommunication>(dp.ProspectCommunicationGet(prospectInstanceId, communicationId));
            // ProspectInstanceId comes from the argument, not from the returned row.
            _file.ProspectInstanceId = prospectInstanceId;
            // Loads the mail merge job only for a positive CommLogId; null or zero leaves
            // MailMergeJob unset.
            if (_file.CommLogId.HasValue && _file.CommLogId.Value > 0)
            {
                var _mailMergeJob = MailMergeJob.MailMergeJobGet(schoolId, loggedInUserId, _file.CommLogId.Value);
                _file.MailMergeJob = _mailMergeJob;
            }
            return _file;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "ProspectCommunication.CreateObject", cEnum.ActionType.Update);
            last_modify_user_id = loggedInUserId;
            // Makes sure an attachment object exists so the later checks and the move can read its
            // properties.
            if (AttachmentFile == null)
            {
                AttachmentFile = new AttachmentFile();
            }
            // The name is checked only when a staged file will actually be moved under it.
            if (!string.IsNullOrEmpty(AttachmentFile.Attachment) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
            {
                EnsureFileName(AttachmentFile.Attachment);
            }

            // When no delivery method is given, the record is saved with type id 4.
            if (DeliveryMethodType == null)
            {
                DeliveryMethodType _type = new DeliveryMethodType();
                _type.Id = 4;
                DeliveryMethodType = _type;
            }

            // The mail merge log entry is written first so that its returned id is already in
            // CommLogId when this object goes to ProspectCommunicationSave; the call passes the
            // subject, MailMergeJob.TemplateId, the PrsCommSent category and the prospect instance
            // id as text.
            CommLogId = (DbProviderFactory.GetDbProvider(school_id.Value) as IDbDataProviderForAdmissions)
                .MailMergeJobSave(loggedInUserId, Subject,
                MailMergeJob.TemplateId, Convert.ToInt32(cEnum.AppCategoryEnum.PrsCommSent),
                null, ProspectInstanceId.ToString(), ",",true);
            CommunicationId = (DbProviderFactory.GetDbProvider(school_id.Value) as IDbDataProviderForAdmissions).ProspectCommunicationSave(this);
            // The move needs the id returned by the save, so it comes last: for id 57 and
            // Attachment essay.pdf the file is stored as 57_essay.pdf. GetFileName drops any
            // directory part of the temp path.
            if (!string.IsNullOrEmpty(AttachmentFile.Attachment) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
            {
                clUtility utility = new clUtility(school_id.Value, loggedInUserId, null);
                utility.fileFuncs.MoveToFtpImages(System.IO.Path.GetFileName(AttachmentFile.AttachmentTemp), CommunicationId.Value.ToString(CultureInfo.InvariantCulture) + "_" + AttachmentFile.Attachment, "admissions\\communication");
            }
            return CommunicationId.Value;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            // Only the provider delete runs here; no attachment file is touched, and the method
            // returns 0.
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "ProspectCommunication.DeleteObject", cEnum.ActionType.Update);
            (DbProviderFactory.GetDbProvider(school_id.Value) as IDbDataProviderForAdmissions).ProspectCommunicationDelete(this, loggedInUserId);
            return 0;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "ProspectCommunication.UpdateObject", cEnum.ActionType.Update);
            last_modify_user_id = loggedInUserId;
            if (AttachmentFile == null)
            {
                AttachmentFile = new AttachmentFile();
            }
            // The removal name is checked before any prefix is added, so it cannot carry path
            // characters into DeleteFile.
            if (!string.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
            {
                EnsureFileName(AttachmentFile.AttachmentRemove);
            }
            if (!string.IsNullOrEmpty(AttachmentFile.Attachment) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
            {
                EnsureFileName(AttachmentFile.Attachment);
            }
            if (!string.IsNullOrEmpty(AttachmentFile.Attachment))
            {
                // The prefix is added only for a newly staged file and only once: with id 57,
                // essay.pdf becomes 57_essay.pdf, while 57_essay.pdf stays as it is, so repeated
                // updates do not stack prefixes. It runs before the save so the stored name
                // matches the moved file.
                if (!AttachmentFile.Attachment.StartsWith(CommunicationId.ToString() + "_", StringComparison.Ordinal) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                {
                    AttachmentFile.Attachment = CommunicationId.ToString() + "_" + AttachmentFile.Attachment;
                }
            }
            if (DeliveryMethodType == null)
            {
                DeliveryMethodType _type = new DeliveryMethodType();
                _type.Id = 4;
                DeliveryMethodType = _type;
            }
            (DbProviderFactory.GetDbProvider(school_id.Value) as IDbDataProviderForAdmissions).ProspectCommunicationSave(this);
            if (!string.IsNullOrEmpty(AttachmentFile.Attachment) || !string.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
            {
                clUtility utility = new clUtility(school_id.Value, loggedInUserId, null);
                if (!string.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
                {
                    // The removal name gets the same id prefix only after the save, so the
                    // prefixed form is used just to find the file on disk: essay.pdf with id 57
                    // deletes 57_essay.pdf.
                    if (!AttachmentFile.AttachmentRemove.StartsWith(CommunicationId.ToString() + "_", StringComparison.Ordinal))
                    {
                        AttachmentFile.AttachmentRemove = CommunicationId.ToString() + "_" + AttachmentFile.AttachmentRemove;
                    }
                    utility.fileFuncs.DeleteFile("admissions\\communication", AttachmentFile.AttachmentRemove);
                }
                // The outer check also admits an Attachment with no staged file, but a move
                // happens only when both values are set.
                if (!string.IsNullOrEmpty(AttachmentFile.Attachment) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                {
                    utility.fileFuncs.MoveToFtpImages(System.IO.Path.GetFileName(AttachmentFile.AttachmentTemp), AttachmentFile.Attachment, "admissions\\communication");
                }
            }
            return CommunicationId.Value;
        }

        /// <summary>
        /// Same rule as for checklist uploads: rejects any character the platform forbids in file
        /// names, including '/', and the bare names . and ...
        /// </summary>
        private static void EnsureFileName(string fileName)
        {
            if (fileName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0 || fileName == "." || fileName == "..")
            {
                throw new cBLException("Invalid attachment file name.", ExceptionCode.ValidationFailure);
            }
        }
    }
}
