/*
 * Loads, saves and deletes visits for a prospect instance, each with a visit type and an optional
 * attachment. Reads go through ProspectVisitGetAsList, which passes the provider's result for the
 * instance, and an optional visit id, to cCBO.FillList; the single-visit getter takes the first
 * entry. CreateObject and UpdateObject set the modifying user, call ProspectVisitSave, then move
 * or delete attachment files under admissions\visit, prefixing file names with the visit id just
 * as ProspectTest does with its score id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;
using System.Globalization;
using sellaRel.nTools;
using Newtonsoft.Json;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// KnownType lets DataContractSerializer handle the concrete VisitType and AttachmentFile
    /// behind the interface-typed properties.
    /// </summary>
    [DataContract]
	[KnownType(typeof(VisitType))]
	[KnownType(typeof(AttachmentFile))]
    public class ProspectVisit : BaseObj, IProspectVisit
    {
		#region Properties
		[DataMember]
		[DALColumn("prospect_instance_id")]
		public int ProspectInstanceId { get; set; }
        
        /// <summary>
        /// VisitId is null on a new visit until CreateObject stores the id returned by
        /// ProspectVisitSave.
        /// </summary>
        [DataMember]
        [DALColumn("pk")]
		[DALColumn("visit_id")]
		[DALColumn("si_adm_prospect_visit_id")]
        public Nullable<int> VisitId { get; set; }


		[DALColumn("visit_date")]
		[DataMember]
		[DALColumn("display_date")]
		public Nullable<DateTime> VisitDate { get; set; }

		[DataMember]
		[DALColumn("guide_id")]
		public Nullable<int> GuideBy { get; set; }

		[DALColumn("guide_other")]
		[DataMember]
		public string GuideByOther { get; set; }

		[DataMember]
		public Nullable<bool> Rescheduled { get; set; }

		[DALColumn("no_show")]
		[DataMember]
		public Nullable<bool> NoShow { get; set; }

		[DataMember]
		[DALColumn("checklist_item_id")]
		public Nullable<int> ChecklistItemId { get; set; }

		[DataMember]
		[DALColumn("checklist_item_status")]
		public Nullable<int> ChecklistItemStatus { get; set; }

		[DALColumn("checklist_item_status_date")]
		[DataMember]
		public Nullable<DateTime> ChecklistItemStatusDate { get; set; }


		[DALSubInfo(typeof(AttachmentFile))]
		[JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
		[DataMember]
		public IAttachmentFile AttachmentFile { get; set; }

		[DataMember]
		public string Comment { get; set; }

		[DALSubInfo(typeof(VisitType))]
		[DataMember]
		[JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
		public IVisitType VisitType { get; set; }
		#endregion

		#region Static Methods
		public static List<ProspectVisit> ProspectVisitGet(int schoolId, int loggedInUserId, int prospectInstanceId)
		{
			return ProspectVisitGetAsList(schoolId, loggedInUserId, prospectInstanceId, null);
		}

		/// <summary>
		/// Never returns null: when nothing matches, callers get a new ProspectVisit with VisitId
		/// null; when several match, the first is returned.
		/// </summary>
		public static ProspectVisit ProspectVisitGet(int schoolId, int loggedInUserId, int prospectInstanceId, int visitId)
		{
			List<ProspectVisit> prospectVisits = ProspectVisitGetAsList(schoolId, loggedInUserId, prospectInstanceId, visitId);

			ProspectVisit prospectVisit = new ProspectVisit();
			if (prospectVisits != null && prospectVisits.Count > 0)
			{
				prospectVisit = prospectVisits[0];
			}

			return prospectVisit;
		}

		/// <summary>
		/// A null visitId is what the list getter passes; the single getter passes a specific id.
		/// </summary>
		private static List<ProspectVisit> ProspectVisitGetAsList(int schoolId, int loggedInUserId, int prospectInstanceId, int? visitId)
		{
			return cCBO.FillList<ProspectVisit>(((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectVisitGet(prospectInstanceId, visitId));
		}
		#endregion

		#region BaseObj Members
		/// <summary>
		/// Stores the id returned by the save, then moves a pending upload to
		/// "&lt;id&gt;_&lt;Attachment&gt;"; with id 17 and "map.png", the file becomes 17_map.png,
		/// while the Attachment property keeps "map.png".
		/// </summary>
		override protected int CreateObject(int loggedInUserId)
        {
            this.last_modify_user_id = loggedInUserId;
            if (this.AttachmentFile == null)
            {
                this.AttachmentFile = new AttachmentFile();
            }
			// school_id.Value is read here, so school_id must be set first.
			VisitId = ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(school_id.Value)).ProspectVisitSave(this);

            if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment) && !String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
            {
                FileUtility fu = new FileUtility((int)this.school_id, loggedInUserId);
                fu.fileFuncs.MoveToFtpImages(this.AttachmentFile.AttachmentTemp, VisitId.Value.ToString(CultureInfo.InvariantCulture) + "_" + this.AttachmentFile.Attachment, "admissions\\visit");
            }

            return VisitId.Value;
        }

		/// <summary>
		/// Only the visit id and acting user go to the provider; attachment files are left in
		/// place.
		/// </summary>
		public static void ProspectVisitDelete(int schoolId, int loggedInUserId, int visitId)
		{
			((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectVisitDelete(visitId, loggedInUserId);
		}

		override protected int UpdateObject(int loggedInUserId)
        {	
            this.last_modify_user_id = loggedInUserId;
            if (this.AttachmentFile == null)
            {
                this.AttachmentFile = new AttachmentFile();
            }
            if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment))
            {
                // The prefix is added only for a new upload that is not already prefixed, and
                // before the save, so the stored name matches the moved file; with id 17,
                // "map.png" becomes "17_map.png".
                if (!this.AttachmentFile.Attachment.StartsWith(VisitId.ToString() + "_", StringComparison.Ordinal) && !String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                {
                    this.AttachmentFile.Attachment = VisitId.ToString() + "_" + this.AttachmentFile.Attachment;
                }
            }
            ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider((int)school_id)).ProspectVisitSave(this);

            if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment) || !String.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
            {
                FileUtility fu = new FileUtility((int)this.school_id, loggedInUserId);
                if (!String.IsNullOrEmpty(this.AttachmentFile.AttachmentRemove))
                {
                    // The removal name is prefixed the same way, so "old.png" on id 17 deletes
                    // 17_old.png.
                    if (!this.AttachmentFile.AttachmentRemove.StartsWith(VisitId.ToString() + "_", StringComparison.Ordinal))
                    {
                        this.AttachmentFile.AttachmentRemove = VisitId.ToString() + "_" + this.AttachmentFile.AttachmentRemove;
                    }
                    // Deleting before the move keeps a same-named replacement file in place.
                    fu.fileFuncs.DeleteFile("admissions\\visit", this.AttachmentFile.AttachmentRemove);
                }
                if (!String.IsNullOrEmpty(this.AttachmentFile.Attachment) && !String.IsNullOrEmpty(this.AttachmentFile.AttachmentTemp))
                {
                    fu.fileFuncs.MoveToFtpImages(this.AttachmentFile.AttachmentTemp, this.AttachmentFile.Attachment, "admissions\\visit");
                }
            }

            return VisitId.Value;
        }
		#endregion

	}
}
