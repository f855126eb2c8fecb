/*
 * Contract for one checklist item on a prospect instance. It holds step and item ids, item and
 * checklist names, due, completed, requested and waived dates, and a completion indicator. It also
 * holds a comment, data-collection references, and a published description, link and file.
 */
using System;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IProspectChecklistItem : IBaseObj
    {
        int ProspectInstanceId { get; set; }
        int CheckListStepId { get; set; }
        int? ChecklistItemId { get; set; }
        string ChecklistItemDesc { get; set; }
        string ChecklistName { get; set; }
        int? ChecklistId { get; set; }
        /// <summary>
        /// All four dates are nullable, so an item may have any or none of them set.
        /// </summary>
        DateTime? DateDue { get; set; }
        DateTime? DateCompleted { get; set; }
        DateTime? DateRequested { get; set; }
        DateTime? DateWaived { get; set; }
        /// <summary>
        /// StepCompletedInd is a nullable int, while StepInd is a string.
        /// </summary>
        int? StepCompletedInd { get; set; }
        string StepInd { get; set; }
        string Comment { get; set; }
        int? DataCollectionPk { get; set; }
        int? DataCollectionPkStatus { get; set; }
        int? DataCollectionTypeId { get; set; }
        string PublishDescription { get; set; }
        string PublishLink { get; set; }
        string PublishFile { get; set; }                
    }

}
