using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

using Newtonsoft.Json;

using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;



using sellaRel.nTools;
using System.Data.Common;
using System.Globalization;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// Class ProspectDecision
    /// Used for processing prospect decision information
    /// </summary>

    [System.Runtime.Serialization.KnownType(typeof(AttachmentFile))]
    [System.Runtime.Serialization.KnownType(typeof(AdmDecisionType))]
    [System.Runtime.Serialization.KnownType(typeof(CandDecisionType))]
    [System.Runtime.Serialization.DataContract]
    public class ProspectDecision : BaseObj, quateBex.nBusObjInterfaces.nAdmissions.IProspectDecision
    {
        [DataMember]
        [DALColumn("pk")]
        public int? DecisionId { get; set; }

        [DataMember]
        [DALColumn("prospect_instance_id")]
        public int ProspectInstanceId { get; set; }

        [DataMember]
        [DALColumn("display_date")] 
        public DateTime? AdmDecisionDate { get; set; }

        [DataMember]
        [DALColumn("adm_decision_id")] 
        public int? AdmDecisionId { get; set; }

        [DataMember]
        [DALColumn("short_description")] 
        public string AdmDecisionDesc { get; set; }

        [DataMember]
        [DALColumn("cand_decision_date")] 
        public DateTime? CandDecisionDate { get; set; }

        [DataMember]
        [DALColumn("cand_decision_id")] 
        public int? CandDecisionId { get; set; }

        [DataMember]
        [DALColumn("type_short_description")] 
        public string CandDecisionDesc { get; set; }

        [DataMember]
        [DALColumn("reason_declined_id")] 
        public int? DeclinedId { get; set; }

        [DataMember]
        [DALColumn("declined_description")] 
        public string DeclinedDesc { get; set; }

        [DataMember]
        [DALColumn("transfer_school_id")] 
        public int? ChosenSchool { get; set; }

        [DataMember]
        [DALColumn("transfer_description")] 
        public string ChosenSchoolDesc { get; set; }

        [DataMember]
        [DALColumn("publish_date")] 
        public DateTime? PublishDate { get; set; }

        [DataMember]
        [DALColumn("expire_date")] 
        public DateTime? ExpireDate { get; set; }

        [DataMember]
        [DALColumn("comment")] 
        public string DecisionComment { get; set; }

        [DataMember]
        [DALSubInfo(typeof(AttachmentFile))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public IAttachmentFile AttachmentFile { get; set; }

        [DataMember]
        [DALColumn("checklist_item_id")] 
        public int? ChecklistItemId { get; set; }

        [DataMember]
        [DALColumn("checklist_item_status")] 
        public int? ChecklistItemStatus { get; set; }

        [DataMember]
        [DALColumn("checklist_item_status_date")] 
        public DateTime? ChecklistItemStatusDate { get; set; }

        [DataMember]
        [DALSubInfo(typeof(AdmDecisionType))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public IAdmDecisionType AdmDecisionType { get; set; }

        [DataMember]
        [DALSubInfo(typeof(CandDecisionType))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public ICandDecisionType CandDecisionType { get; set; }

        /// <summary>
        /// decision object list
        /// </summary>
        /// <param name="schoolId">the school id</param>
        /// <param name="loggedInUserId">the login user id</param>
        /// <param name="prospectInstanceId">prospect instance id</param>
        /// <param name="DecisionId">decision id</param>
        /// <param name="publishInd">published ind</param>
        /// <param name="userId">the current entity user id</param>
        /// <returns></returns>
        public static List<ProspectDecision> ProspectDecisionListGet(int schoolId, int loggedInUserId, int prospectInstanceId,
                                                        int? DecisionId, int? publishInd, int? userId)
        {
            System.Diagnostics.Debug.WriteLine("clAdmProspectDecisionListGet start");

            var tblVar = DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillList<ProspectDecision>(tblVar.ProspectDecisionGet(prospectInstanceId: prospectInstanceId, decisionId: DecisionId, publishInd: publishInd, userId: userId));
        }

        /// <summary>
        /// decision object get
        /// </summary>
        /// <param name="schoolId">the school id</param>
        /// <param name="loggedInUserId">the login user id</param>
        /// <param name="prospectInstanceId">prospect instance id</param>
        /// <param name="DecisionId">decision id</param>
        /// <returns></returns>
        public static ProspectDecision ProspectDecisionGet(int schoolId, int loggedInUserId, int prospectInstanceId, int DecisionId)
        {
            System.Diagnostics.Debug.WriteLine("clAdmProspectDecisionGetObject start");

            var tblVar = DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillType<ProspectDecision>(tblVar.ProspectDecisionGet(prospectInstanceId: prospectInstanceId, decisionId: DecisionId, publishInd: null, userId: null));
        }

        protected override int CreateObject(int loggedInUserId)
        {
            System.Diagnostics.Debug.WriteLine("clAdmProspectDecision/CreateObject");
            base.last_modify_user_id = loggedInUserId;

            if (this.AttachmentFile == null)
            {
                this.AttachmentFile = new AttachmentFile();
            }

            //  save the object, but don't write the log transaction
            this.DecisionId = DbProviderFactory.GetDbProvider((int) this.school_id).ProspectDecisionSave(this);

            if (IsPlainFileName(this.AttachmentFile.Attachment) && !String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
            {
                //  rename the attachment file name to include the primary key
                //  e.g. [primary key]_ + [file name] 100_test.txt

                //  copy the file from the file server into the admissions->decision folder
                //  and rename the file to include the primary key
                FileUtility clFU = new FileUtility((int)this.school_id, loggedInUserId);

                clFU.fileFuncs.MoveToFtpImages(this.AttachmentFile.AttachmentTemp, DecisionId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_" + this.AttachmentFile.Attachment, @"admissions\decision");
            }

            return this.DecisionId.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            System.Diagnostics.Debug.WriteLine("clAdmProspectDecision/UpdateObject");
            base.last_modify_user_id = loggedInUserId;

            if (this.AttachmentFile == null)
            {
                this.AttachmentFile = new AttachmentFile();
            }

            //+ the attachment file process is the field has value, and field does not start with the id prefix
            if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment))
            {
                if (!this.AttachmentFile.Attachment.StartsWith(DecisionId.ToString() + "_", StringComparison.Ordinal) && !String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                {
                    //  rename the attachment file name to include the primary key
                    //  e.g. [primary key]_ + [file name] 100_test.txt
                    this.AttachmentFile.Attachment = DecisionId.ToString() + "_" + this.AttachmentFile.Attachment;
                }
            }

            //  no need to put inside a transaction as update just has one table
            //  save the object, but don't write the log transaction
            DbProviderFactory.GetDbProvider((int)school_id).ProspectDecisionSave(this);

            if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment) || !String.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
            {
                FileUtility clFU = new FileUtility((int)this.school_id, loggedInUserId);

                //+ if the prefix is missing from the remove field, add it
                //+ then delete the file
                if (!String.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
                {
                    if (!this.AttachmentFile.AttachmentRemove.StartsWith(DecisionId.ToString() + "_", StringComparison.Ordinal))
                    {
                        //  the stored file name includes the primary key
                        //  e.g. [primary key]_ + [file name] 100_test.txt
                        this.AttachmentFile.AttachmentRemove = DecisionId.ToString() + "_" + this.AttachmentFile.AttachmentRemove;
                    }
                    if (IsPlainFileName(this.AttachmentFile.AttachmentRemove))
                        clFU.fileFuncs.DeleteFile(@"admissions\decision", this.AttachmentFile.AttachmentRemove);
                }

                //+ if anything has a length, then move the file, just in case it does not exist
                //+ MoveToFtpImages will take that into consideration
                if (IsPlainFileName(this.AttachmentFile.Attachment) && !String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                    clFU.fileFuncs.MoveToFtpImages(this.AttachmentFile.AttachmentTemp, this.AttachmentFile.Attachment, @"admissions\decision");
            }

            return this.DecisionId.Value;
        }

        private static bool IsPlainFileName(string name)
        {
            return !String.IsNullOrEmpty(name)
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && name != "."
                && name != "..";
        }


        public static void ProspectDecisionDelete(int schoolId, int loggedInUserId, int prospectInstanceId, int decisionId)
        {
            System.Diagnostics.Debug.WriteLine("clAdmProspectDecision DELETE STARTED");

            // note, can be deleted without any additional info
            var tblVar = DbProviderFactory.GetDbProvider(schoolId);
            tblVar.ProspectDecisionDelete(decisionId: decisionId, loggedInUserId: loggedInUserId);
        }

        public static void ProspectCandidateDecisionUpdate(int schoolId, int loggedInUserId, int userId, int prospectInstanceId, int decisionId,
                                                                                int candDecisionId, DateTime candDecisionDate, int? candDeclineId, int? candChosenSchool)
        {
            List<ProspectDecision> clDecisions = ProspectDecisionListGet(schoolId, loggedInUserId,
                                                                            prospectInstanceId, decisionId, 1, userId);
            if (clDecisions != null && clDecisions.Count == 1)
            {
                ProspectDecision o = clDecisions[0];
                o.school_id = schoolId;
                o.CandDecisionId = candDecisionId;
                o.CandDecisionDate = candDecisionDate;

                if (candDeclineId.HasValue)
                    o.DeclinedId = candDeclineId;

                if (candChosenSchool.HasValue)
                    o.ChosenSchool = candChosenSchool;

                o.MakeDirty();
                o.Update(loggedInUserId);
            }
        }

        // Members that only ProspectDecision.2.cs had (that copy stays out of the build).
        public static List<ProspectDecision> ProspectDecisionGet(int schoolId, int loggedInUserId, int prospectInstanceId, int? DecisionId, int? publishInd, int? userId)
        {
            return cCBO.FillList<ProspectDecision>(DbProviderFactory.GetDbProvider(schoolId).ProspectDecisionGet(prospectInstanceId, DecisionId, publishInd, userId));
        }
        public static void ProspectCandidateDecisionUpdate(int schoolId, int loggedInUserId, int userId, int prospectInstanceId, int decisionId, int candDecisionId, DateTime candDecisionDate)
        {
            List<ProspectDecision> list = ProspectDecisionGet(schoolId, loggedInUserId, prospectInstanceId, decisionId, 1, userId);
            if (list != null && list.Count == 1)
            {
                var decision = list[0];
                decision.school_id = schoolId;
                decision.CandDecisionId = candDecisionId;
                decision.CandDecisionDate = candDecisionDate;
                decision.MakeDirty();
                decision.Update(loggedInUserId);
            }
        }
    }
}
