/*
 * Contract for a prospect instance's event with registration and attendance flags, a linked
 * checklist item and an event type. EventDate is a non-nullable DateTime, so it always holds a
 * value.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectEvent : IBaseObj
	{
		int ProspectInstanceId { get; set; }
		int? EventId { get; set; }
		DateTime EventDate { get; set; }
		String EventName { get; set; }
		bool? Registered { get; set; }
		bool? Attended { get; set; }
		String Comment { get; set; }
		
		int? ChecklistItemId { get; set; }
		int? ChecklistItemStatus { get; set; }
		DateTime? ChecklistItemStatusDate { get; set; }
		
		IEventType EventType { get; set; }
		
	}
}
