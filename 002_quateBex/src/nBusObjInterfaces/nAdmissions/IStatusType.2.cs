/*
 * Lookup contract for a status type, held by IProspect.StatusType, with nullable id and sort
 * order.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IStatusType : IBaseObj
	{
		int? StatusTypeId {get; set;}
		String StatusTypeName {get; set;}
		int? SortOrder {get; set;}

	}
}
