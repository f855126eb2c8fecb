/*
 * Stores a prospect's uploaded or online-form applications, each with an optional attachment file,
 * and checks candidate photos, plus simple lookup types for connections and contracts and a custom
 * field holder. Reads come from the admissions data provider and are filled into objects by cCBO.
 * Create and update save the record through the provider and then move a temporary upload into the
 * admissions\application folder under a name prefixed with the application id, so the record must
 * be saved before the file moves when the id is new. Updates also delete a replaced file before
 * moving the new one. Deletes go through OnlineFormData when the record came from an online form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using sellaRel.nOnlineForm;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;
using Newtonsoft.Json;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// KnownType lets the data contract serializer handle the interface-typed AttachmentFile member
    /// as the concrete AttachmentFile class.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    [System.Runtime.Serialization.KnownType(typeof(AttachmentFile))]
    public class ProspectApplication : BaseObj,
                                  IProspectApplication
    {
        #region Serializeable Properties
        /// <summary>
        /// Set or Get the field value
        /// </summary>
        [System.Runtime.Serialization.DataMember, DALColumn("pk")]
        public int ProspectApplicationId { get; set; }

        /// <summary>
        /// Set or Get the field value
        /// </summary>
        [System.Runtime.Serialization.DataMember, DALColumn("prospect_instance_id")]
        public int ProspectInstanceId { get; set; }

        /// <summary>
        /// Set or Get the field value
        /// </summary>
        [System.Runtime.Serialization.DataMember, DALColumn("form_id")]
        public int? FormId { get; set; }

        /// <summary>
        /// Set or Get the field value
        /// </summary>
        [System.Runtime.Serialization.DataMember, DALColumn("upload_source")]
        public int UploadSource { get; set; }

        /// <summary>
        /// Set or Get the field value
        /// </summary>
        [System.Runtime.Serialization.DataMember, DALColumn("description")]
        public string Description { get; set; }

        /// <summary>
        /// Set or Get the field value
        /// </summary>
        [System.Runtime.Serialization.DataMember, DALColumn("application_status")]
        public int? ApplicationStatus { get; set; }

        /// <summary>
        /// Set or Get the field value
        /// </summary>
        [System.Runtime.Serialization.DataMember, DALSubInfo(typeof(AttachmentFile))]
        [JsonIgnore]
        public IAttachmentFile AttachmentFile { get; set; }

        /// <summary>
        /// Json.NET cannot create an interface, so JSON reads and writes the attachment through
        /// this concrete-typed private member; any other IAttachmentFile implementation serializes
        /// as null.
        /// </summary>
        [JsonProperty("AttachmentFile")]
        private AttachmentFile AttachmentFileJson
        {
            get { return AttachmentFile as AttachmentFile; }
            set { AttachmentFile = value; }
        }

        /// <summary>
        /// Set or Get the field value
        /// </summary>
        [System.Runtime.Serialization.DataMember, DALColumn("display_date")]
        public DateTime DisplayDate { get; set; }

        /// <summary>
        /// Filled only for online submissions (UploadSource 0) that have a FormId and
        /// ApplicationStatus 3; for FormId 12 and id 345 it gives
        /// /api/OnlineApplication/ApplicationPrint/12/345, otherwise null.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string PrintUrl
        {
            get
            {
                string url = null;

                if (UploadSource == 0 && FormId != null && ApplicationStatus == 3)
                    url = "/api/OnlineApplication/ApplicationPrint/" + FormId + '/' 
                        + ProspectApplicationId;

                return url;
            }
        }

        [System.Runtime.Serialization.DataMember, DALColumn("candidate_photo")]
        public string CandidatePhoto { get; set; }

        [System.Runtime.Serialization.DataMember, DALColumn("has_user_photo")]
        public bool HasUserPhoto { get; set; }
        #endregion

        #region BLL Static Functions
        
        /// <summary>
        /// Passing the instance id with a null application id asks the provider for every
        /// application of that prospect.
        /// </summary>
        public static List<ProspectApplication> ProspectApplicationsGet(int schoolId, int prospectInstanceId)
        {
            var provider = (IDbDataProviderForAdmissions) DbProviderFactory.GetDbProvider(schoolId);
            IDataReader rdr = provider.ProspectApplicationGet(prospectInstanceId, null);
            return cCBO.FillList<ProspectApplication>(rdr);
        }

        /// <summary>
        /// Get the prospect application with the given id
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="appId"></param>
        /// <returns></returns>
        public static ProspectApplication ProspectApplicationGet(int schoolId, int appId)
        {
            // The reverse of the list call: a null instance id and a specific application id
            // return a single record.
            var provider = (IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader rdr = provider.ProspectApplicationGet(null, appId);
            return cCBO.FillType<ProspectApplication>(rdr);
        }

        #endregion

        #region Override BaseObj Functions
        /// <summary>
        /// Saves first so the new ProspectApplicationId is known, then names the moved file with
        /// it; with id 45 and Attachment form.pdf the file becomes 45_form.pdf.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            // An empty AttachmentFile stands in for none, so the checks below can read its fields
            // without null tests.
            if (AttachmentFile == null)
                AttachmentFile = new AttachmentFile();
            
            //Save it to the database
            ProspectApplicationId = ((IDbDataProviderForAdmissions) DbProviderFactory.GetDbProvider(school_id.Value)).ProspectApplicationSave(this);
            // A file is moved only when there is both a target name and a temporary upload to
            // move.
            if (!String.IsNullOrEmpty(AttachmentFile.Attachment)
                && !String.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
            {
                var file = new FileUtility(school_id.Value, loggedInUserId);
                file.fileFuncs.MoveToFtpImages(AttachmentFile.AttachmentTemp,
                                             ProspectApplicationId.ToString(CultureInfo.InvariantCulture) + "_" + AttachmentFile.Attachment,
                                             @"admissions\application");
            }
            return ProspectApplicationId;
        }

        /// <summary>
        /// Prefixes a new attachment name with the id before saving, deletes any file marked for
        /// removal, then moves the new upload into place.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            if (AttachmentFile == null)
                AttachmentFile = new AttachmentFile();
 
            if (!String.IsNullOrEmpty(AttachmentFile.Attachment))
            {
                // The prefix is added only for a fresh upload whose name does not yet start with the
                // "id_" prefix, so a name already stored as 45_form.pdf is kept as is.
                if (!AttachmentFile.Attachment.StartsWith(ProspectApplicationId.ToString() + "_")
                    && !String.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                {
                    AttachmentFile.Attachment = ProspectApplicationId + "_" + AttachmentFile.Attachment;
                }
            }
            
            var provider = (IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(school_id.Value);
            provider.ProspectApplicationSave(this);

            // The file helper is built only when there is a file to delete or move.
            if (!String.IsNullOrEmpty(AttachmentFile.Attachment) || !String.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
            {
                var file = new FileUtility(school_id.Value, loggedInUserId);
                if (!String.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
                {
                    // A removal name lacking the "id_" prefix gets it, so it matches the name the
                    // stored file was given.
                    if (!AttachmentFile.AttachmentRemove.StartsWith(ProspectApplicationId.ToString() + "_"))
                    {
                        AttachmentFile.AttachmentRemove = ProspectApplicationId + "_" + AttachmentFile.AttachmentRemove;
                    }
                    // Deleting comes before the move, so a new upload with the same name as the
                    // removed file is not deleted afterwards.
                    file.fileFuncs.DeleteFile(@"admissions\application", AttachmentFile.AttachmentRemove);
                }

                if (!String.IsNullOrEmpty(AttachmentFile.Attachment)
                    && !String.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                {
                    file.fileFuncs.MoveToFtpImages(AttachmentFile.AttachmentTemp, AttachmentFile.Attachment,
                                                 @"admissions\application");
                }
            }

            return ProspectApplicationId;
        }

        /// <summary>
        /// Records tied to an online form are removed through OnlineFormData using the application
        /// id; uploaded ones go straight to the provider. The id is returned either way.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            if(FormId != null)
            {
                var onlineApp = new OnlineFormData { school_id = school_id.Value, ApplicationDataId = ProspectApplicationId, last_modify_user_id = loggedInUserId, master_user_id = master_user_id };
                onlineApp.Delete(loggedInUserId);
            }
            else
            {
                ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(school_id.Value)).ProspectApplicationDelete(ProspectApplicationId, loggedInUserId);
            }
            
            return ProspectApplicationId;
        }

        /// <summary>
        /// On success the photo is renamed to id_photo and the new name is saved to the
        /// application's data; on failure or with no photo nothing changes.
        /// </summary>
        public void VerifyCandidatePhoto(int schoolId, int loggedInUserId)
        {
            if(!String.IsNullOrEmpty(CandidatePhoto))
            {
                var targetFile = ProspectApplicationId.ToString() + '_' + CandidatePhoto;
                var success = VerifyApplicationImage(schoolId, loggedInUserId, CandidatePhoto, targetFile, ProspectApplicationId, true);
                if (success)
                {
                    CandidatePhoto = targetFile;
                    ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectApplicationDataSave(ProspectApplicationId, loggedInUserId, 26, CandidatePhoto);
                }
            }
        }

        /// <summary>
        /// Convenience overload that keeps the image under its source name.
        /// </summary>
        public static bool VerifyApplicationImage(int schoolId, int loggedInUserId, string sourceFile, int applicationId,
                                                   bool useStandardDimensions = false)
        {
            return VerifyApplicationImage(schoolId, loggedInUserId, sourceFile, sourceFile, applicationId, useStandardDimensions);
        }

        /// <summary>
        /// Returns false without touching files when there is no source file; otherwise the result
        /// of ManageAttachment, which works in the admissions\onlineapp folder.
        /// </summary>
        public static bool VerifyApplicationImage(int schoolId, int loggedInUserId, string sourceFile, string targetFile, int applicationId,
                                                   bool useStandardDimensions = false)
        {
            var retVal = false;
            if (!String.IsNullOrEmpty(sourceFile))
            {
                var attachment = new AttachmentFile { AttachmentTemp = sourceFile, Attachment = targetFile };
                retVal = attachment.ManageAttachment(schoolId, loggedInUserId, @"admissions\onlineapp", true, useStandardDimensions);
            }
            return retVal;
        }

        #endregion

        // Members that only ProspectApplication.2.cs had (that copy stays out of the build).
        public static void ProspectApplicationDelete(int schoolId, int loggedInUserId, int prospectApplicationId)
        {
            cLogger.LogBLAction(
                schoolId, loggedInUserId,
                "ProspectApplication.DeleteObject",
                cEnum.ActionType.Add);

            DbProviderFactory.GetDbProvider(schoolId).ProspectApplicationDelete(prospectApplicationId, loggedInUserId);
        }
    }//EoC

    /// <summary>
    /// Lookup row for connection relationship types, filled from the connections_rel_type_id,
    /// conn_rel_description and sort_order columns.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class ConnectionsRelType : BaseObj,
                                IConnectionsRelType, IBaseObj
    {

        #region Public Properties

        /// <summary>
        /// integer field value
        /// </summary>
        [System.Runtime.Serialization.DataMember,
         DALColumn("connections_rel_type_id")]
        public int? ConnectionsRelTypeId { get; set; }//connections_rel_type_id

        /// <summary>
        /// string field value
        /// </summary>
        [System.Runtime.Serialization.DataMember,
            DALColumn("conn_rel_description")]
        public string ConnRelDesc { get; set; }//conn_rel_description

        [System.Runtime.Serialization.DataMember, DALColumn("sort_order")]
        public int SortOrder { get; set; }//sort_order
        #endregion
   }//EoC

    /// <summary>
    /// Lookup row for connection types with a description and sort order.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class ConnectionsType : BaseObj, IConnectionsType, IBaseObj
    {
        #region Public Properties
        /// <summary>
        /// integer field value
        /// </summary>
        [System.Runtime.Serialization.DataMember,
         DALColumn("connections_type_id")]
        public int ConnectionsTypeId { get; set; }//connections_type_id


        /// <summary>
        /// string field value
        /// </summary>
        [System.Runtime.Serialization.DataMember,
            DALColumn("description")]
        public string Desc { get; set; }//description

        [System.Runtime.Serialization.DataMember, DALColumn("sort_order")]
        public int SortOrder { get; set; }//sort_order
        #endregion
    }//EoC

    /// <summary>
    /// Contract type lookup that also saves; internal to its assembly since it has no access
    /// modifier.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    class ContractType : BaseObj, IContractType, IBaseObj
    {
        #region  Public Properties
        /// <summary>
        /// integer field value
        /// </summary>
        [System.Runtime.Serialization.DataMember, DALColumn("contract_type_id")]
        public int ContractTypeId { get; set; }

        /// <summary>
        /// string field value
        /// </summary>
        [System.Runtime.Serialization.DataMember, DALColumn("contract")]
        public string ContractTypeName { get; set; }

        /// <summary>
        /// integer field value
        /// </summary>
        [System.Runtime.Serialization.DataMember, DALColumn("sort_order")]
        public int SortOrder { get; set; }
        #endregion

        #region Override BaseObj functions
        /// <summary>
        /// The provider's returned id is stored so the object refers to the new row after creation.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            ContractTypeId = Save(loggedInUserId);
            return ContractTypeId;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            return Save(loggedInUserId);
        }

        /// <summary>
        /// Create and update share one provider call; the school id must be set beforehand.
        /// </summary>
        private int Save(int loggedInUserId)
        {
            var provider = (IDbDataProviderForAdmissions) DbProviderFactory.GetDbProvider(school_id.Value);
            return provider.ContractTypeSave(this);
        }

        #endregion
    }//EoC

    /// <summary>
    /// Describes one custom form field; Value is an object so it can hold whatever type the field's
    /// FormField type calls for.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class CustomField
    {
        [System.Runtime.Serialization.DataMember]
        public int Id { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Name { get; set; }

        [System.Runtime.Serialization.DataMember]
        public Object Value { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool Published { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int Ordinal { get; set; }

        [System.Runtime.Serialization.DataMember]
        public FormField Type { get; set; }

        
    }
}
