/*
 * Contract for one entry in a prospect instance's status history on a checklist: status type,
 * date, description and an integer Type.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectStatusHistory : IBaseObj
	{
		  int ProspectInstanceId { get; set; }
		  int ChecklistId { get; set; }
		  int? StatusTypeId { get; set; }
		  DateTime? StatusDate { get; set; }
		  int Type { get; set; }
		  String StatusDesc { get; set; }

	}
}
