/*
 * Contract for one checklist item as it stands for a prospect instance, joining the item
 * definition (step, item id, description, checklist name) with per-prospect dates, status and
 * publish fields. The due, completed, requested and waived dates are separate nullable values, so
 * an implementation can leave any of them unset. StepCompletedInd is an int? and StepInd a string,
 * not bools.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectChecklistItem : IBaseObj
	{
		int ProspectInstanceId { get; set; }
		int CheckListStepId { get; set; }
		int? ChecklistItemId { get; set; }
		String ChecklistItemDesc { get; set; }
		String ChecklistName { get; set; }
		int? ChecklistId { get; set; }
		DateTime? DateDue { get; set; }
		DateTime? DateCompleted { get; set; }
		DateTime? DateRequested { get; set; }
		DateTime? DateWaived { get; set; }
		int? StepCompletedInd { get; set; }
        String StepInd { get; set; }
		
		String Comment { get; set; }
        int? DataCollectionPk { get; set; }
        int? DataCollectionPkStatus { get; set; }
        int? DataCollectionTypeId { get; set; }
        		
		String PublishDescription { get; set; }
		String PublishLink { get; set; }
        String PublishFile { get; set; }
        
	}
}
