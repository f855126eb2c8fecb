/*
 * ProspectReference holds one reference entry for a prospect. DALColumn attributes map its fields
 * to database columns, and DataMember and JsonProperty attributes control serialization. The
 * static get methods look up the school's admissions provider and fill objects from the DataTable
 * it returns. CreateObject and UpdateObject override BaseObj: each logs the action, stamps
 * last_modify_user_id and saves through the provider. Each then moves or deletes the attachment
 * file under admissions\reference. On disk, the file name is prefixed with the reference id and an
 * underscore, so the save must run before any file step that needs that id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using quateBex;

using System.Runtime.Serialization;
using sellaRel;
using quateBex.nDalInterfaces;
using sellaRel.nTools;
using Newtonsoft.Json;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// KnownType names the concrete classes behind the IReferenceType and IAttachmentFile members,
    /// so the DataContract serializer can handle those interface-typed values.
    /// </summary>
    [KnownType(typeof(ReferenceType))]
    [KnownType(typeof(AttachmentFile))]
    public class ProspectReference : BaseObj, IProspectReference
    {
        private int _ProspectInstanceId;
        [DALColumn("prospect_instance_id")]
        [DataMember]
        public int ProspectInstanceId
        {
            get { return _ProspectInstanceId; }
            set { _ProspectInstanceId = value; }
        }

        private int? _ReferenceId;
        /// <summary>
        /// ReferenceId carries two DALColumn names, pk and reference_id. It stays null on a new
        /// object until CreateObject stores the id returned by the save.
        /// </summary>
        [DALColumn("pk")]
        [DataMember]
        [DALColumn("reference_id")]
        public int? ReferenceId
        {
            get { return _ReferenceId; }
            set { _ReferenceId = value; }
        }

        private DateTime _ReferenceDate;
        /// <summary>
        /// ReferenceDate likewise carries two DALColumn names, display_date and reference_date.
        /// </summary>
        [DataMember][DALColumn("display_date")]
        [DALColumn("reference_date")]
        public DateTime ReferenceDate
        {
            get { return _ReferenceDate; }
            set { _ReferenceDate = value; }
        }

        private string _ReferenceName;
        [DataMember][DALColumn("reference_name")]
        public string ReferenceName
        {
            get { return _ReferenceName; }
            set { _ReferenceName = value; }
        }

        private int? _RelationshipYears;
        [DALColumn("relationship_years")]
        [DataMember]
        public int? RelationshipYears
        {
            get { return _RelationshipYears; }
            set { _RelationshipYears = value; }
        }

        private int? _RelationshipMonths;
        [DataMember][DALColumn("relationship_months")]
        public int? RelationshipMonths
        {
            get { return _RelationshipMonths; }
            set { _RelationshipMonths = value; }
        }

        /// <summary>
        /// Rating and the address fields below carry only DataMember and no DALColumn name.
        /// </summary>
        private byte? _Rating;
        [DataMember]
        public byte? Rating
        {
            get { return _Rating; }
            set { _Rating = value; }
        }

        private string _EmailAddress;
        [DALColumn("email_address")]
        [DataMember]
        public string EmailAddress
        {
            get { return _EmailAddress; }
            set { _EmailAddress = value; }
        }

        private string _PhoneNumber;
        [DALColumn("phone_number")]
        [DataMember]
        public string PhoneNumber
        {
            get { return _PhoneNumber; }
            set { _PhoneNumber = value; }
        }

        private string _AddressLine1;
        [DataMember]
        public string AddressLine1
        {
            get { return _AddressLine1; }
            set { _AddressLine1 = value; }
        }

        private string _AddressLine2;
        [DataMember]
        public string AddressLine2
        {
            get { return _AddressLine2; }
            set { _AddressLine2 = value; }
        }

        private string _City;
        [DataMember]
        public string City
        {
            get { return _City; }
            set { _City = value; }
        }

        private string _State;
        [DataMember]
        public string State
        {
            get { return _State; }
            set { _State = value; }
        }

        private string _Zip;
        [DataMember]
        public string Zip
        {
            get { return _Zip; }
            set { _Zip = value; }
        }

        private string _Country;
        [DataMember]
        public string Country
        {
            get { return _Country; }
            set { _Country = value; }
        }

        private int? _ChecklistItemId;
        [DataMember]
        [DALColumn("checklist_item_id")]
        public int? ChecklistItemId
        {
            get { return _ChecklistItemId; }
            set { _ChecklistItemId = value; }
        }

        private int? _ChecklistItemStatus;
        [DataMember][DALColumn("checklist_item_status")]
        public int? ChecklistItemStatus
        {
            get { return _ChecklistItemStatus; }
            set { _ChecklistItemStatus = value; }
        }

        /// <summary>
        /// The attachment can arrive null. CreateObject and UpdateObject replace it with an empty
        /// AttachmentFile before reading Attachment, AttachmentTemp or AttachmentRemove.
        /// TypeNameHandling.Objects makes Json.NET write a type name, so it can rebuild a concrete
        /// object for this interface-typed property.
        /// </summary>
        private IAttachmentFile _AttachmentFile;
        [DALSubInfo(typeof(AttachmentFile))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DataMember]
        public IAttachmentFile AttachmentFile
        {
            get { return _AttachmentFile; }
            set { _AttachmentFile = value; }
        }

        private string _Comment;
        [DataMember]
        public string Comment
        {
            get { return _Comment; }
            set { _Comment = value; }
        }

        /// <summary>
        /// Same JSON type-name handling as AttachmentFile, since the property is declared as an
        /// interface.
        /// </summary>
        private IReferenceType _ReferenceType;
        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(ReferenceType))]
        public IReferenceType ReferenceType
        {
            get { return _ReferenceType; }
            set { _ReferenceType = value; }
        }

        private string _ReferenceTypeDetail;
        [DataMember][DALColumn("reference_type_detail")]
        public string ReferenceTypeDetail
        {
            get { return _ReferenceTypeDetail; }
            set { _ReferenceTypeDetail = value; }
        }

        /// <summary>
        /// Casts the school's provider to the admissions interface and turns each returned row into
        /// a ProspectReference through cCBO.FillList.
        /// </summary>
        public static List<ProspectReference> ProspectReferenceGet(int schoolId, int loggedInUserId, int prospectInstanceId)
        {
            IDbDataProviderForAdmissions provider = (IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId);
            DataTable dt = provider.ProspectReferenceGet(prospectInstanceId);

            return cCBO.FillList<ProspectReference>(dt);
        }

        /// <summary>
        /// Same lookup, narrowed to one reference id and filled as a single object through
        /// cCBO.FillType.
        /// </summary>
        public static ProspectReference ProspectReferenceGet(int schoolId, int loggedInUserId, int prospectInstanceId, int referenceId)
        {
            IDbDataProviderForAdmissions provider = (IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId);
            DataTable dt = provider.ProspectReferenceGet(prospectInstanceId, referenceId);

            return cCBO.FillType<ProspectReference>(dt);
        }

        /// <summary>
        /// Order matters here: log, stamp the user, save to get the new id, then move the uploaded
        /// file to a name built from that id.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "ProspectReference.CreateObject", clEnum.cEnum.ActionType.Write);
            last_modify_user_id = loggedInUserId;

            // Without this replacement, the property reads after the save would throw a
            // NullReferenceException when no attachment was sent.
            if (this.AttachmentFile == null)
                this.AttachmentFile = new AttachmentFile();

            IDbDataProviderForAdmissions provider = (IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(school_id.Value);
            // The provider's return value becomes the reference id. The file move below depends on
            // it, so the save must come first.
            ReferenceId = provider.ProspectReferenceSave(this);

            // A file is moved only when both a final name and a temporary upload are present. For
            // example, with id 42, Attachment "letter.pdf" and a temp path set, the file is stored
            // as "42_letter.pdf" in admissions\reference.
            if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment) && !String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
            {
                nTools.FileUtility fileUtility = new FileUtility(this.school_id.Value, loggedInUserId, null);
                // InvariantCulture keeps the id's digits free of culture-specific formatting in
                // the file name.
                fileUtility.fileFuncs.MoveToFtpImages(this.AttachmentFile.AttachmentTemp, ReferenceId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_" + this.AttachmentFile.Attachment,
                    @"admissions\reference");
            }

            return ReferenceId.Value;
        }

        /// <summary>
        /// Logs the delete, then passes the prospect, the reference and the acting user to the
        /// provider.
        /// </summary>
        public static void ProspectReferenceDelete(int schoolId, int loggedInUserId, int prospectInstanceId, int referenceId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "ProspectReference.DeleteObject", clEnum.cEnum.ActionType.Write);
            IDbDataProviderForAdmissions provider = (IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId);
            provider.ProspectReferenceDelete(prospectInstanceId, referenceId, loggedInUserId);
        }

        /// <summary>
        /// Unlike CreateObject, the id is already known here. So the prefixed name is written onto
        /// the object before the save, and the database keeps the same name as the file on disk.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "ProspectReference.UpdateObject", clEnum.cEnum.ActionType.Write);
            last_modify_user_id = loggedInUserId;

            if (this.AttachmentFile == null)
                this.AttachmentFile = new AttachmentFile();

            if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment))
            {
                // The prefix is added only for a pending upload (AttachmentTemp set) whose name
                // lacks it. With id 42, "cv.pdf" becomes "42_cv.pdf", while "42_cv.pdf" is left as
                // is, so repeated updates never double the prefix. A name with no temp upload is
                // left untouched.
                if (!this.AttachmentFile.Attachment.StartsWith(ReferenceId.ToString() + "_", StringComparison.Ordinal) && !String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                {
                    this.AttachmentFile.Attachment = ReferenceId.ToString() + "_" + this.AttachmentFile.Attachment;
                }
            }

            IDbDataProviderForAdmissions provider = (IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(school_id.Value);
            // The return value is ignored, because ReferenceId already holds the id.
            provider.ProspectReferenceSave(this);
                
            // A FileUtility is created only when there is a file to remove or an attachment name.
            if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment) || !String.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
            {
                nTools.FileUtility fileUtility = new FileUtility(this.school_id.Value, loggedInUserId, null);

                if (!String.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
                {
                    // The name to remove gets the same id prefix, so it matches the file as stored
                    // on disk.
                    if (!this.AttachmentFile.AttachmentRemove.StartsWith(ReferenceId.ToString() + "_", StringComparison.Ordinal))
                    {
                        this.AttachmentFile.AttachmentRemove = ReferenceId.ToString() + "_" + this.AttachmentFile.AttachmentRemove;
                    }
                    // The old file is deleted before the new one is moved. If both names resolve
                    // to the same file, the new upload therefore survives.
                    fileUtility.fileFuncs.DeleteFile(@"admissions\reference", this.AttachmentFile.AttachmentRemove);
                }

                // As in CreateObject, a move needs both the final name and a temp upload. Here the
                // name already carries its prefix from the step before the save.
                if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment) && !String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                {
                    fileUtility.fileFuncs.MoveToFtpImages(this.AttachmentFile.AttachmentTemp, this.AttachmentFile.Attachment,
                        @"admissions\reference");
                }
            }
            // Returns the existing id unchanged.
            return ReferenceId.Value;
        }
    }
}
