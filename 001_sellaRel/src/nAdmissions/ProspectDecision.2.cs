/*
 * Holds one admissions decision for a prospect instance: the school's decision, the candidate's
 * reply, decline and transfer details, publish and expiry dates, and an attachment file. Static
 * methods read and delete rows through the provider chosen by school id. CreateObject and
 * UpdateObject are the BaseObj overrides that write the whole object. Saving also moves uploaded
 * attachment files into the admissions\decision folder, and because each file name starts with the
 * decision id, the database write must come first. ProspectCandidateDecisionUpdate loads one
 * decision, changes only the candidate fields and saves it back with Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Globalization;
using System.Runtime.Serialization;
using Newtonsoft.Json;

using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;
using sellaRel.nTools;


namespace sellaRel.nAdmissions
{
    /// <summary>
    /// KnownType lists the concrete classes behind the interface-typed properties so the data
    /// contract serializer can handle them. The JsonProperty settings on those properties make
    /// Json.NET record each object's type.
    /// </summary>
    [KnownType(typeof(AdmDecisionType))]
    [KnownType(typeof(CandDecisionType))]
    [KnownType(typeof(AttachmentFile))]
    public class ProspectDecision : BaseObj, IProspectDecision
    {
        private int? _decisionId;
        private int _prospectInstanceId;
        private DateTime? _admDecisionDate;
        private int? _admDecisionId;
        private string _admDecisionDesc;
        private DateTime? _candDecisionDate;
        private int? _candDecisionId;
        private string _candDecisionDesc;
        private int? _declinedId;
        private string _declinedDesc;
        private int? _chosenSchool;
        private string _chosenSchoolDesc;
        private DateTime? _publishDate;
        private DateTime? _expireDate;
        private string _decisionComment;
        private IAttachmentFile _attachmentFile;
        private IAdmDecisionType _admDecisionType;
        private ICandDecisionType _candDecisionType;


        [DataMember]
        [DALColumn("pk")]
        public int? DecisionId
        {
            get { return _decisionId; }
            set { _decisionId = value; }
        }

        [DataMember]
        [DALColumn("prospect_instance_id")]
        public int ProspectInstanceId
        {
            get { return _prospectInstanceId; }
            set { _prospectInstanceId = value; }
        }

        [DataMember]
        [DALColumn("display_date")]
        public DateTime? AdmDecisionDate
        {
            get { return _admDecisionDate; }
            set { _admDecisionDate = value; }
        }

        [DataMember]
        [DALColumn("adm_decision_id")]
        public int? AdmDecisionId
        {
            get { return _admDecisionId; }
            set { _admDecisionId = value; }
        }

        [DataMember]
        [DALColumn("short_description")]
        public string AdmDecisionDesc
        {
            get { return _admDecisionDesc; }
            set { _admDecisionDesc = value; }
        }

        [DataMember]
        [DALColumn("cand_decision_date")]
        public DateTime? CandDecisionDate
        {
            get { return _candDecisionDate; }
            set { _candDecisionDate = value; }
        }

        [DataMember]
        [DALColumn("cand_decision_id")]
        public int? CandDecisionId
        {
            get { return _candDecisionId; }
            set { _candDecisionId = value; }
        }

        [DataMember]
        [DALColumn("type_short_description")]
        public string CandDecisionDesc
        {
            get { return _candDecisionDesc; }
            set { _candDecisionDesc = value; }
        }

        [DataMember]
        [DALColumn("reason_declined_id")]
        public int? DeclinedId
        {
            get { return _declinedId; }
            set { _declinedId = value; }
        }

        [DataMember]
        [DALColumn("declined_description")]
        public string DeclinedDesc
        {
            get { return _declinedDesc; }
            set { _declinedDesc = value; }
        }

        [DataMember]
        [DALColumn("transfer_school_id")]
        public int? ChosenSchool
        {
            get { return _chosenSchool; }
            set { _chosenSchool = value; }
        }

        [DataMember]
        [DALColumn("transfer_description")]
        public string ChosenSchoolDesc
        {
            get { return _chosenSchoolDesc; }
            set { _chosenSchoolDesc = value; }
        }

        [DataMember]
        [DALColumn("publish_date")]
        public DateTime? PublishDate
        {
            get { return _publishDate; }
            set { _publishDate = value; }
        }

        [DataMember]
        [DALColumn("expire_date")]
        public DateTime? ExpireDate
        {
            get { return _expireDate; }
            set { _expireDate = value; }
        }

        [DataMember]
        [DALColumn("comment")]
        public string DecisionComment
        {
            get { return _decisionComment; }
            set { _decisionComment = value; }
        }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(AttachmentFile))]
        public IAttachmentFile AttachmentFile
        {
            get { return _attachmentFile; }
            set { _attachmentFile = value; }
        }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(AdmDecisionType))]
        public IAdmDecisionType AdmDecisionType
        {
            get { return _admDecisionType; }
            set { _admDecisionType = value; }
        }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(CandDecisionType))]
        public ICandDecisionType CandDecisionType
        {
            get { return _candDecisionType; }
            set { _candDecisionType = value; }
        }

        /// <summary>
        /// Forwards the filters unchanged to the provider for schoolId, with the nullable
        /// DecisionId, publishInd and userId passed through even when null. The rows are mapped
        /// with cCBO.FillList.
        /// </summary>
        public static List<ProspectDecision> ProspectDecisionGet(int schoolId, int loggedInUserId, int prospectInstanceId, int? DecisionId, int? publishInd, int? userId)
        {
            return cCBO.FillList<ProspectDecision>(DbProviderFactory.GetDbProvider(schoolId).ProspectDecisionGet(prospectInstanceId, DecisionId, publishInd, userId));
        }

        protected override int CreateObject(int loggedInUserId)
        {
            int? returnValue = null;

            cLogger.LogBLAction((int)school_id, loggedInUserId, "ProspectDecision.CreateObject", clEnum.cEnum.ActionType.Save);
            last_modify_user_id = loggedInUserId;

            // An empty AttachmentFile stands in when none was sent, so the Attachment and
            // AttachmentTemp checks below can read its fields without a null check.
            if (AttachmentFile == null)
            {
                AttachmentFile = new AttachmentFile();
            }
            
            // The provider returns the new key, which becomes DecisionId. This save must precede
            // the file move because the stored file name starts with that id. DecisionId.Value
            // below throws InvalidOperationException if no id came back.
            DecisionId = DbProviderFactory.GetDbProvider((int)school_id).ProspectDecisionSave(this);

            // A file is moved only when both a name and a temporary upload exist. Example: id 42
            // and Attachment "letter.pdf" move the temp file to "42_letter.pdf"; the Attachment
            // property itself keeps the unprefixed name.
            if (!string.IsNullOrEmpty(AttachmentFile.Attachment) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
            {
                FileUtility utility = new FileUtility((int)school_id, loggedInUserId);
                utility.fileFuncs.MoveToFtpImages(AttachmentFile.AttachmentTemp, DecisionId.Value.ToString(CultureInfo.InvariantCulture) + "_" + AttachmentFile.Attachment, "admissions\\decision");
            }

            returnValue = DecisionId.Value;

            return returnValue.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            int? returnValue = null;

            cLogger.LogBLAction((int)school_id, loggedInUserId, "ProspectDecision.UpdateObject", clEnum.cEnum.ActionType.Save);
            last_modify_user_id = loggedInUserId;

            if (AttachmentFile == null)
            {
                AttachmentFile = new AttachmentFile();
            }
            // Before saving, a newly uploaded file name gets the id prefix, so the object passed
            // to ProspectDecisionSave carries the name the file gets below. Example: DecisionId 42
            // and Attachment "a.pdf" with a temp file become "42_a.pdf". A name already starting
            // with "42_", or one with no temp file, is left as is, so repeated updates never stack
            // prefixes.
            if (!string.IsNullOrEmpty(AttachmentFile.Attachment))
            {
                if (!AttachmentFile.Attachment.StartsWith(DecisionId.ToString() + "_", StringComparison.Ordinal) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                {
                    AttachmentFile.Attachment = DecisionId.ToString() + "_" +
                        AttachmentFile.Attachment;
                }
            }

            // The provider's return value is ignored here, and DecisionId stays as loaded.
            DbProviderFactory.GetDbProvider((int)school_id).ProspectDecisionSave(this);

            // File work runs only when there is a name to keep or one to remove. Removal comes
            // before the move, so a new file that takes the removed file's name is not deleted
            // right after it is placed.
            if (!string.IsNullOrEmpty(AttachmentFile.Attachment) || !string.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
            {
                FileUtility utility = new FileUtility((int)school_id, loggedInUserId);

                if (!string.IsNullOrEmpty(AttachmentFile.AttachmentRemove))
                {
                    // The removal name gets the id prefix when it lacks it, with no temp-file
                    // condition. For decision 42, "a.pdf" therefore deletes "42_a.pdf".
                    if (!AttachmentFile.AttachmentRemove.StartsWith(DecisionId.ToString() + "_", StringComparison.Ordinal))
                    {
                        AttachmentFile.AttachmentRemove = DecisionId.ToString() + "_" +
                            AttachmentFile.AttachmentRemove;
                    }
                    utility.fileFuncs.DeleteFile("admissions\\decision", AttachmentFile.AttachmentRemove);
                }

                // Attachment already carries the prefix added before the save whenever a temp file
                // exists, so it is used as the target name unchanged.
                if (!string.IsNullOrEmpty(AttachmentFile.Attachment) && !string.IsNullOrEmpty(AttachmentFile.AttachmentTemp))
                {
                    utility.fileFuncs.MoveToFtpImages(AttachmentFile.AttachmentTemp, AttachmentFile.Attachment, "admissions\\decision");
                }
            }

            returnValue = DecisionId.Value;

            return returnValue.Value;
        }

        /// <summary>
        /// Deletes by decisionId through the school's provider, passing loggedInUserId along, after
        /// logging the action.
        /// </summary>
        public static void ProspectDecisionDelete(int schoolId, int loggedInUserId, int prospectInstanceId, int decisionId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "ProspectDecision.DeleteObject", clEnum.cEnum.ActionType.Save);
            DbProviderFactory.GetDbProvider(schoolId).ProspectDecisionDelete(decisionId, loggedInUserId);
        }

        /// <summary>
        /// Reads the decision with publish indicator 1 and the given userId. When the lookup
        /// returns null, no row or more than one, nothing changes and no error is raised.
        /// </summary>
        public static void ProspectCandidateDecisionUpdate(int schoolId, int loggedInUserId, int userId, int prospectInstanceId, int decisionId, int candDecisionId, DateTime candDecisionDate)
        {
            List<ProspectDecision> list = ProspectDecisionGet(schoolId, loggedInUserId, prospectInstanceId, decisionId, 1, userId);
            if (list != null && list.Count == 1)
            {
                var decision = list[0];
                // school_id is copied from the argument because UpdateObject casts it to int to
                // pick the provider and to log. MakeDirty then marks the record before Update is
                // called.
                decision.school_id = schoolId;
                decision.CandDecisionId = candDecisionId;
                decision.CandDecisionDate = candDecisionDate;
                decision.MakeDirty();
                decision.Update(loggedInUserId);
            }
        }
    }
}
