/*
 * Records one status entry in a prospect's checklist, with the status id, its date and its display
 * description.
 */
using System;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectStatusHistory : IBaseObj
	{
		int ProspectInstanceId { get; set; }
		int ChecklistId { get; set; }
		int? StatusTypeId { get; set; }
		DateTime? StatusDate { get; set; }
    int Type { get; set; }
		string StatusDesc { get; set; }
	}
}
