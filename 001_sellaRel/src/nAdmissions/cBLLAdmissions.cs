/*
 * Maps admissions records between the data layer and serializable objects: properties tagged with
 * DALColumn are filled by cCBO.FillList from results of the school's admissions provider, which
 * DbProviderFactory.GetDbProvider returns for each school. Some properties list several column
 * names, so one class can be read from result sets whose columns are named differently.
 * ProspectVisit adds fetch, create, update and delete. Once a visit id exists, it stores an
 * uploaded attachment under the folder admissions\visit with that id as a prefix. UserInterest
 * loads a user's interests and saves them as one XML string. The smaller classes are lookup rows
 * holding an id, a label and usually a sort order.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Newtonsoft.Json;
using quateBex;
using clEnum;

#endregion

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// The AttachmentFile and VisitType properties are typed as interfaces, so these KnownType
    /// entries name the concrete classes the data contract serializer may meet behind them.
    /// </summary>
    [KnownType(typeof(VisitType))]
    [KnownType(typeof(AttachmentFile))]
    public class ProspectVisit : BaseObj, quateBex.nBusObjInterfaces.nAdmissions.IProspectVisit
    {
        #region Properties

        [DALColumn("prospect_instance_id")] [DataMember] public int ProspectInstanceId { get; set; }
        /// <summary>
        /// Nullable because a new visit has no id until CreateObject stores the value returned by
        /// ProspectVisitSave; it can be read from any of the three listed columns.
        /// </summary>
        [DALColumn("pk")][DALColumn("si_adm_prospect_visit_id")][DALColumn("visit_id")][DataMember] public int? VisitId { get; set; }
        [DALColumn("visit_date")][DALColumn("display_date")] [DataMember] public DateTime? VisitDate { get; set; }
        [DataMember][DALColumn("guide_id")] public int? GuideBy { get; set; }
        [DALColumn("guide_other")] [DataMember] public string GuideByOther { get; set; }

        [DataMember] public bool? Rescheduled { get; set; }
        [DataMember][DALColumn("no_show")] public bool? NoShow { get; set; }
        [DataMember][DALColumn("checklist_item_id")] public int? ChecklistItemId { get; set; }
        [DataMember][DALColumn("checklist_item_status")] public int? ChecklistItemStatus { get; set; }
        [DALColumn("checklist_item_status_date")] [DataMember] public DateTime? ChecklistItemStatusDate { get; set; }
        /// <summary>
        /// TypeNameHandling.Objects makes Json.NET write the concrete type name, so the
        /// interface-typed value can be recreated on deserialization; DALSubInfo names the concrete
        /// type for the data layer.
        /// </summary>
        [DataMember][JsonProperty(TypeNameHandling = TypeNameHandling.Objects)][DALSubInfo(typeof(AttachmentFile))] public quateBex.nBusObjInterfaces.nAdmissions.IAttachmentFile AttachmentFile { get; set; }
        [DataMember] public string Comment { get; set; }
        [DataMember][JsonProperty(TypeNameHandling = TypeNameHandling.Objects)][DALSubInfo(typeof(VisitType))] public quateBex.nBusObjInterfaces.nAdmissions.IVisitType VisitType { get; set; }

        #endregion

        #region Get

        /// <summary>
        /// Returns every visit of the prospect instance by passing a null visit id to the shared
        /// query.
        /// </summary>
        public static List<ProspectVisit> ProspectVisitGet(int schoolId, int loggedInUserId, int prospectInstanceId)
        {
            return ProspectVisitGetAsList(schoolId, loggedInUserId, prospectInstanceId, null);
        }
        /// <summary>
        /// When the list is null or empty, this returns a new, empty ProspectVisit rather than
        /// null, so callers get an object whose VisitId is null.
        /// </summary>
        public static ProspectVisit ProspectVisitGet(int schoolId, int loggedInUserId, int prospectInstanceId, int visitId)
        {
            List<ProspectVisit> visitList = ProspectVisitGetAsList(schoolId, loggedInUserId, prospectInstanceId, visitId);
            
            var visit = new ProspectVisit();
            if (visitList != null && visitList.Count > 0) visit = visitList[0];
            
            return visit;
        }
        /// <summary>
        /// Both public overloads route through here. The schoolId selects the provider, and
        /// loggedInUserId is not used.
        /// </summary>
        static List<ProspectVisit> ProspectVisitGetAsList(int schoolId, int loggedInUserId, int prospectInstanceId, int? visitId)
        {
            return (cCBO.FillList<ProspectVisit>(((quateBex.nDalInterfaces.IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectVisitGet(prospectInstanceId, visitId)));
        }

        #endregion

        #region Create

        /// <summary>
        /// Logs the action and stamps the modifying user. It gives AttachmentFile a default so the
        /// later checks cannot hit null, saves the visit, and takes the new id from the provider.
        /// Only then can it name the uploaded file, because the name needs that id. For example,
        /// with id 42 and Attachment "plan.pdf", the temporary file is moved to "42_plan.pdf".
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "ProspectVisit.CreateObject", cEnum.ActionType.Admins);
            last_modify_user_id = loggedInUserId;

            if (this.AttachmentFile == null)
            {
                this.AttachmentFile = new AttachmentFile();
            }

            VisitId = ((quateBex.nDalInterfaces.IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(school_id.Value)).ProspectVisitSave(this);

            if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment) && !String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
            {
                var fileUtility = new nTools.FileUtility(school_id.Value, loggedInUserId, null);
                // The invariant culture keeps the id digits free of culture-specific formatting in
                // the stored file name.
                fileUtility.fileFuncs.MoveToFtpImages(this.AttachmentFile.AttachmentTemp, VisitId.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "_" + this.AttachmentFile.Attachment, "admissions\\visit");
            }

            return VisitId.Value;
        }

        #endregion

        #region Delete

        /// <summary>
        /// Removes the visit by id alone; the provider also receives the acting user's id.
        /// </summary>
        public static void ProspectVisitDelete(int schoolId, int loggedInUserId, int visitId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "ProspectVisit.DeleteObject", cEnum.ActionType.Admins);
                
            ((quateBex.nDalInterfaces.IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectVisitDelete(
                    visitId,
                    loggedInUserId);
        }

        #endregion

        #region Update

        /// <summary>
        /// Adjusts the attachment names before saving, so the stored name matches the file on disk.
        /// It then deletes any removed file and moves in a new upload.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "ProspectVisit.UpdateObject", cEnum.ActionType.Admins);
            last_modify_user_id = loggedInUserId;
            if (this.AttachmentFile == null)
            {
                this.AttachmentFile = new AttachmentFile();
            }

            if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment))
            {
                // A prefix is added only for a fresh upload, which has a temporary file, and only
                // when it is missing. With VisitId 42, "plan.pdf" becomes "42_plan.pdf", while
                // "42_plan.pdf" stays as it is, so repeated saves do not stack prefixes.
                if (!this.AttachmentFile.Attachment.StartsWith(VisitId.ToString() + "_", StringComparison.Ordinal) && !String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                {
                    this.AttachmentFile.Attachment = VisitId.ToString() + "_" + this.AttachmentFile.Attachment;
                }
            }
            ((quateBex.nDalInterfaces.IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(school_id.Value)).ProspectVisitSave(this);

            // File work is skipped when no attachment is named and none is being removed.
            if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment) || !String.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
            {
                var fileUtility = new nTools.FileUtility(school_id.Value, loggedInUserId, null);

                //Delete old attachment file 
                if (!String.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
                {
                    // The removal name gets the same prefix as stored files, so removing
                    // "plan.pdf" on visit 42 deletes "42_plan.pdf".
                    if (!this.AttachmentFile.AttachmentRemove.StartsWith(VisitId.ToString() + "_", StringComparison.Ordinal))
                    {
                        this.AttachmentFile.AttachmentRemove = VisitId.ToString() + "_" + this.AttachmentFile.AttachmentRemove;
                    }

                    // The delete runs before the move. If the order were reversed, a replacement
                    // with the same name as the removed file would be deleted right after
                    // arriving.
                    fileUtility.fileFuncs.DeleteFile("admissions\\visit", this.AttachmentFile.AttachmentRemove);
                }

                //Replace with new file
                if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment) && !String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                {
                    // The temporary file is moved under the name already prefixed above.
                    fileUtility.fileFuncs.MoveToFtpImages(this.AttachmentFile.AttachmentTemp, this.AttachmentFile.Attachment, "admissions\\visit");
                }
            }            

            // Update expects VisitId to be set; if it is null, Value throws
            // InvalidOperationException after the save and file work.
            return VisitId.Value;
        }     

        #endregion
    }

    class ReferenceType : BaseObj, quateBex.nBusObjInterfaces.nAdmissions.IReferenceType
    {
        #region Properties

        [DataMember]
        [DALColumn("reference_type_id")]
        public int ReferenceTypeId { get; set; }

        [DataMember]
        [DALColumn("short_description")]
        public string ReferenceTypeName { get; set; }

        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder { get; set; }

        #endregion
    }

    class SendingGrade : BaseObj, quateBex.nBusObjInterfaces.nAdmissions.ISendingGrade
    {
        #region Properties

        [DataMember]
        [DALColumn("sending_grade_id")]
        public int? SendingGradeId { get; set; }

        [DataMember]
        [DALColumn("sending_grade_label")]
        public string SendingGradeLabel { get; set; }

        [DALColumn("equivalent_grade_id")]
        [DataMember]
        public int EquivalentGradeId { get; set; }

        #endregion
    }

    class SendingSchoolType : BaseObj, quateBex.nBusObjInterfaces.nAdmissions.ISendingSchoolType
    {
        #region Properties

        [DataMember]
        [DALColumn("si_adm_school_type_id")]
        public int? SchoolTypeId { get; set; }

        [DataMember]
        [DALColumn("school_type")]
        public string Name { get; set; }

        #endregion
    }

    class SpecialRelType : BaseObj, quateBex.nBusObjInterfaces.nAdmissions.ISpecialRelType
    {
        #region Properties

        [DataMember]
        [DALColumn("special_relationship_id")]
        public int? SpecialRelId { get; set; }

        [DataMember]
        [DALColumn("spec_rel_description")]
        public string SpecRelDesc { get; set; }

        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder { get; set; }

        #endregion
    }

    class StatusType : BaseObj, quateBex.nBusObjInterfaces.nAdmissions.IStatusType
    {
        #region Properties

        /// <summary>
        /// Filled from either status_type_id or status, whichever the result set carries.
        /// </summary>
        [DataMember]
        [DALColumn("status_type_id")]
        [DALColumn("status")]
        public int? StatusTypeId { get; set; }

        [DataMember]
        [DALColumn("short_description")]
        public string StatusTypeName { get; set; }

        [DataMember]
        [DALColumn("sort_order")]
        public int? SortOrder { get; set; }

        #endregion
    }

    class SubTest : BaseObj, quateBex.nBusObjInterfaces.nAdmissions.ISubTest
    {
        #region Properties

        /// <summary>
        /// Filled from either sub_test_id or test_subtype_id.
        /// </summary>
        [DataMember]
        [DALColumn("sub_test_id")]
        [DALColumn("test_subtype_id")]
        public int SubTestId { get; set; }

        [DataMember]
        [DALColumn("short_description")]
        public string Name { get; set; }

        [DALColumn("sort_order")]
        [DataMember]
        public int SortOrder { get; set; }

        #endregion
    }

    class Test : BaseObj, quateBex.nBusObjInterfaces.nAdmissions.ITest
    {
        #region Properties

        [DALColumn("test_id")]
        [DataMember]
        public int TestId { get; set; }

        [DataMember]
        [DALColumn("short_description")]
        public string TestName { get; set; }

        [DALColumn("sort_order")]
        [DataMember]
        public int SortOrder { get; set; }

        #endregion
    }

    /// <summary>
    /// Declares Interest as the concrete type behind the interface-typed Interest property for data
    /// contract serialization.
    /// </summary>
    [KnownType(typeof(Interest))]
    public class UserInterest : BaseObj, quateBex.nBusObjInterfaces.nAdmissions.IUserInterest
    {
        #region Properties

        [DataMember]
        [DALColumn("sort_order")]
        public int? SortOrder { get; set; }

        [DataMember]
        [DALColumn("confirmed")]
        public bool Confirmed { get; set; }

        [DataMember]
        [DALColumn("critical_rating")]
        public int? CriticalRating { get; set; }

        [DataMember]
        [DALColumn("adept_rating")]
        public int? AdeptRating { get; set; }

        [DataMember]
        [DALColumn("contact_advisor_ind")]
        public bool? ContactAdvisorInd { get; set; }

        [DataMember]
        [DALColumn("comment_school")]
        public string CommentSchool { get; set; }

        [DataMember]
        [DALColumn("comment_candidate")]
        public string CommentCandidate { get; set; }

        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        [DALSubInfo(typeof(Interest))]
        public quateBex.nBusObjInterfaces.nAdmissions.IInterest Interest { get; set; }

        /// <summary>
        /// Category id and name accept two column spellings each, so the same class can read both
        /// result shapes.
        /// </summary>
        [DataMember]
        [DALColumn("category_id")]
        [DALColumn("interest_category_id")]
        public int CategoryId { get; set; }

        [DataMember]
        [DALColumn("category")]
        [DALColumn("short_description")]
        public string CategoryName { get; set; }

        #endregion

        #region Get

        /// <summary>
        /// Loads the interests of userId; loggedInUserId is not used.
        /// </summary>
        public static List<UserInterest> ProspectInterestGet(int schoolId, int loggedInUserId, int userId)
        {
            return (cCBO.FillList<UserInterest>(((quateBex.nDalInterfaces.IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectInterestGet(userId)));
        }

        #endregion

        #region Save

        /// <summary>
        /// An empty list returns early, without logging or calling the provider, and a null list
        /// throws NullReferenceException. Each item whose Interest.InterestShown is true becomes
        /// one "i" element, and hidden items are left out. If every item is hidden, an empty
        /// "interest" element is still saved.
        /// </summary>
        public static void ProspectInterestSave(int schoolId, int loggedInUserId, int userId, List<UserInterest> interestList)
        {
            if (interestList.Count <= 0)
            {
                return;
            }

            var interestElement = new XElement("interest");
            XElement iElement;

            foreach (var element in interestList)
            {
                // Reads element.Interest without a null check, so every item must carry an
                // Interest.
                if (element.Interest.InterestShown)
                {
                    iElement = new XElement("i");
                    iElement.SetAttributeValue("iid", element.Interest.InterestId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    iElement.SetAttributeValue("confirmed", element.Confirmed ? "1" : "0");
                    // Ratings are added only when they have values. Setting an attribute to a null
                    // string, as with empty comments below, leaves that attribute out.
                    if (element.CriticalRating.HasValue) iElement.SetAttributeValue("critical_rating", element.CriticalRating.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    if (element.AdeptRating.HasValue) iElement.SetAttributeValue("adept_rating", element.AdeptRating.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    // A null ContactAdvisorInd is written as "0", the same as false.
                    iElement.SetAttributeValue("contact_advisor_ind", (element.ContactAdvisorInd.HasValue && element.ContactAdvisorInd.Value) ? "1" : "0");
                    iElement.SetAttributeValue("comment_school", element.CommentSchool);
                    iElement.SetAttributeValue("comment_candidate", element.CommentCandidate);
                    interestElement.Add(iElement);
                }
            }

            // The XML is built before logging, so an exception thrown while building it stops the
            // save before anything is logged.
            cLogger.LogBLAction(schoolId, loggedInUserId, "ProspectInterestSave", cEnum.ActionType.Admins);
            ((quateBex.nDalInterfaces.IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectInterestSave(userId, interestElement.ToString(), loggedInUserId);
        }

        #endregion
    }

    class VisitType : BaseObj, quateBex.nBusObjInterfaces.nAdmissions.IVisitType
    {
        #region Properties

        [DataMember]
        [DALColumn("si_adm_prospect_visit_type_id")]
        public int VisitTypeId { get; set; }

        [DataMember]
        [DALColumn("short_description")]
        public string VisitTypeName { get; set; }

        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder { get; set; }

        #endregion
    }

}
