/*
 * Lookup contract for a special relationship type used by IProspectConnections: id, description
 * and sort order.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface ISpecialRelType: IBaseObj
	{
		int? SpecialRelId {get; set;}
		String SpecRelDesc {get; set;}
		int SortOrder {get; set;}

	}
}
