/*
 * Lookup contract for a visit type, referenced by IProspectVisit.VisitType: id, name and sort
 * order.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IVisitType : IBaseObj
	{
		int VisitTypeId {get; set;}
		String VisitTypeName {get; set;}
		int SortOrder {get; set;}

	}
}
