/*
 * Loads and saves communication log entries for a prospect instance, each with an optional mail
 * merge job and an optional attachment stored under "admissions\communication". The list fetch
 * loads the reader into a DataTable so that the rows can be read twice: once by cCBO.FillList, and
 * once to attach a delivery method name to each entry matched on "pk". The single fetch also loads
 * the MailMergeJob when CommLogId is positive. Create saves a mail merge job first and stores its
 * returned id in CommLogId before saving the communication. Stored attachment names carry the
 * CommunicationId and an underscore as a prefix, and update adds that prefix to names before
 * saving and deleting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using System.Data;
using System.Globalization;

namespace sellaRel.nAdmissions
{
    [System.Runtime.Serialization.KnownType(typeof(DeliveryMethodType))]
    [System.Runtime.Serialization.KnownType(typeof(MailMergeJob))]
    [System.Runtime.Serialization.DataContract]
    [System.Runtime.Serialization.KnownType(typeof(AttachmentFile))]
    public class ProspectCommunication : BaseObj, IProspectCommunication
    {
        #region IProspectCommunication Members
        [DALColumn("prospect_instance_id")]
        [System.Runtime.Serialization.DataMember]
        public int ProspectInstanceId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("user_id")]
        public int UserId { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("app_category_id")]
        public int AppCategoryId { get; set; }

        /// <summary>
        /// Either column name fills this property, and the list fetch matches its rows against the
        /// "pk" column.
        /// </summary>
        [DALColumn("pk")]
        [DALColumn("communication_id")]
        [System.Runtime.Serialization.DataMember]
        public int? CommunicationId { get; set; }

        [DALColumn("job_id")]
        [System.Runtime.Serialization.DataMember]
        public int? JobId { get; set; }

        [DALColumn("comm_log_id")]
        [System.Runtime.Serialization.DataMember]
        public int? CommLogId { get; set; }

        /// <summary>
        /// Holds the checklist item id and uses the property name as it stands.
        /// </summary>
        [DALColumn("checklist_item_id")]
        [System.Runtime.Serialization.DataMember]
        public int? ChectListItemId { get; set; }

        /// <summary>
        /// Filled from either "display_date" or "contact_date", whichever the result set provides.
        /// </summary>
        [DALColumn("display_date")]
        [DALColumn("contact_date")]
        [System.Runtime.Serialization.DataMember]
        public DateTime? ContactDate { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALColumn("contact_by")]
        public int? ContactBy { get; set; }

        [DALColumn("subject")]
        [DALColumn("short_description")]
        [System.Runtime.Serialization.DataMember]
        public string Subject { get; set; }

        [DALColumn("comment")]
        [System.Runtime.Serialization.DataMember]
        public string Comment { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALSubInfo(typeof(AttachmentFile))]
        [Newtonsoft.Json.JsonProperty(TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Objects)]
        public IAttachmentFile AttachmentFile { get; set; }

        [System.Runtime.Serialization.DataMember]
        [DALSubInfo(typeof(DeliveryMethodType))]
        [Newtonsoft.Json.JsonProperty(TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Objects)]
        public IDeliveryMethodType DeliveryMethodType { get; set; }

        [System.Runtime.Serialization.DataMember]
        [Newtonsoft.Json.JsonProperty(TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Objects)]
        public MailMergeJob MailMergeJob { get; set; }       
        #endregion

        public static List<ProspectCommunication> ProspectCommunicationGet(int schoolId, int loggedInUserId, int prospectInstanceId)
        {
            // The reader is disposed once its rows are copied into the table, and the table is
            // disposed when the method returns.
            using (DataTable resultTable = new DataTable())
            {
                using (IDataReader idr = DbProviderFactory.GetDbProvider(schoolId).ProspectCommunicationGet(prospectInstanceId))
                {
                    // If the provider returns no reader, the table stays empty and the method
                    // returns an empty list.
                    if (idr != null) resultTable.Load(idr);
                }

                List<ProspectCommunication> result = new List<ProspectCommunication>();

                // CreateDataReader reads over the rows already loaded, so the provider is queried
                // only once.
                cList<ProspectCommunication> pcList = cCBO.FillList<ProspectCommunication>(resultTable.CreateDataReader());
                

                foreach (ProspectCommunication pc in pcList)
                {
                    // Each entry is compared with every row, so 3 entries and 3 rows mean 9
                    // comparisons. The matching row supplies the delivery method, which gets only
                    // its Name and keeps the default Id.
                    foreach (DataRow dr in resultTable.Rows)
                    {
                         if (pc.CommunicationId == Convert.ToInt32(dr["pk"]) && pc.CommunicationId.HasValue)
                        {
                            DeliveryMethodType dmt = new DeliveryMethodType();
                            dmt.Name = dr["type_short_description"].ToString();
                            pc.DeliveryMethodType = dmt;
                        }
                    }

                    result.Add(pc);
                }


                return result;
            }
        }

        /// <summary>
        /// This overload returns a single communication, selected by both the prospect instance id
        /// and the communication id.
        /// </summary>
        public static ProspectCommunication ProspectCommunicationGet(int schoolId, int loggedInUserId, int prospectInstanceId, int communicationId)
        {


                ProspectCommunication result = cCBO.FillType<ProspectCommunication>(DbProviderFactory.GetDbProvider(schoolId).ProspectCommunicationGet(prospectInstanceId, communicationId));

                // ProspectInstanceId is taken from the argument, not from the returned row.
                result.ProspectInstanceId = prospectInstanceId;

                // A null or non-positive CommLogId skips the mail merge lookup, leaving
                // MailMergeJob as it was filled.
                if (result.CommLogId.HasValue)
                {
                    if (result.CommLogId.Value > 0)
                    {
                        result.MailMergeJob = MailMergeJob.MailMergeJobGet(schoolId, loggedInUserId, (int)result.CommLogId);
                    }
                }

                return result;

            
        }

        protected override Int32 CreateObject(Int32 loggedInUserId)
        {
            this.last_modify_user_id = loggedInUserId;

            // An empty attachment stands in for null so the name checks below can read it without
            // a null test.
            if (this.AttachmentFile == null)
            {
                this.AttachmentFile = new AttachmentFile();
            }

            // When no delivery method is supplied, the record defaults to Id 4.
            if (this.DeliveryMethodType == null)
            {
                this.DeliveryMethodType = new DeliveryMethodType();
                this.DeliveryMethodType.Id = 4;
            }

            // The mail merge job is saved first so that its returned id is already in CommLogId
            // when ProspectCommunicationSave receives this object.
            this.CommLogId = DbProviderFactory.GetDbProvider((int)school_id).MailMergeJobSave(
                loggedInUserId
                , Subject
                , MailMergeJob.TemplateId
                , System.Convert.ToInt32(clEnum.cEnum.AppCategoryEnum.ProspectMailMerge)
                , null
                , ProspectInstanceId.ToString()
                , ","
                , 1
                );

            this.CommunicationId = DbProviderFactory.GetDbProvider((int)school_id).ProspectCommunicationSave(this);

            // The file is moved only when both names are set. The target name is the new id, an
            // underscore and the file name, so id 57 and "letter.pdf" give "57_letter.pdf",
            // formatted with the invariant culture.
            if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment) && !String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
            {
                FileUtility dataUtil = new FileUtility(school_id.Value, loggedInUserId);
                dataUtil.fileFuncs.MoveToFtpImages(Path.GetFileName(this.AttachmentFile.AttachmentTemp), ((int)this.CommunicationId).ToString(CultureInfo.InvariantCulture) + "_" + Path.GetFileName(this.AttachmentFile.Attachment), "admissions\\communication");
            }
            return (int)this.CommunicationId;
        }

        /// <summary>
        /// The method always returns 0, whatever the provider does.
        /// </summary>
        protected override Int32 DeleteObject(Int32 loggedInUserId)
        {
            DbProviderFactory.GetDbProvider((int)school_id).ProspectCommunicationDelete(this, loggedInUserId);

            return 0;
        }

        protected override Int32 UpdateObject(Int32 loggedInUserId)
        {
            this.last_modify_user_id = loggedInUserId;
            if (this.AttachmentFile == null)
            {
                this.AttachmentFile = new AttachmentFile();
            }

            // The prefix is added only when a new temporary file is present and the name lacks it.
            // For example, "letter.pdf" on id 57 becomes "57_letter.pdf", while a name already
            // reading "57_letter.pdf" is kept as it is. This happens before the save, so the row
            // stores the prefixed name.
            if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment))
            {
                if (!this.AttachmentFile.Attachment.StartsWith(CommunicationId.ToString() + "_", StringComparison.Ordinal) && !String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                {
                    this.AttachmentFile.Attachment = CommunicationId.ToString() + "_" + this.AttachmentFile.Attachment;
                }
            }

            if (this.DeliveryMethodType == null)
            {
                this.DeliveryMethodType = new DeliveryMethodType();
                this.DeliveryMethodType.Id = 4;
            }

            //decided not moving up the update the moving of the files could make things screwed up if moving files to prod fails.
            int retVal = DbProviderFactory.GetDbProvider((int)school_id).ProspectCommunicationSave(this);

            //important note: update of attachment file if necessary
            if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment) || !String.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
            {
                FileUtility dataUtil = new FileUtility(school_id.Value, loggedInUserId);
                if (!String.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
                {
                    // Files are stored under prefixed names, so an unprefixed name to remove is
                    // prefixed the same way before the delete.
                    if (!this.AttachmentFile.AttachmentRemove.StartsWith(CommunicationId.ToString() + "_", StringComparison.Ordinal))
                    {
                        this.AttachmentFile.AttachmentRemove = CommunicationId.ToString() + "_" + this.AttachmentFile.AttachmentRemove;
                    }
                    dataUtil.fileFuncs.DeleteFile("admissions\\communication", Path.GetFileName(this.AttachmentFile.AttachmentRemove));
                }

                // The move target is the Attachment name, which was already prefixed above.
                if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment) && !String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                {
                    dataUtil.fileFuncs.MoveToFtpImages(Path.GetFileName(this.AttachmentFile.AttachmentTemp), Path.GetFileName(this.AttachmentFile.Attachment), "admissions\\communication");
                }
            }

	        // Returns the existing CommunicationId rather than the provider's save result.
	        return (int)this.CommunicationId;
        }
    }
}
