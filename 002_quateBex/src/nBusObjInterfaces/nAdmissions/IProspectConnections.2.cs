/*
 * Contract for a named connection of a prospect instance; DatesAttended and GradYear are free
 * strings, not dates or numbers. Three lookup objects classify it: connection type, relationship
 * type and special relationship type.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IProspectConnections : IBaseObj
	{
		   int? ConnectionsId { get; set; }
		   int ProspectInstanceId { get; set; }
		   String Name { get; set; }
		   String MaidenName { get; set; }
		   String DatesAttended { get; set; }

		   String GradYear { get; set; }
		   String Comment { get; set; }
 
	 		IConnectionsType ConnectionsType { get; set; }
			   IConnectionsRelType ConnectionsRelType { get; set; }
			   ISpecialRelType SpecialRelType { get; set; }

	}
}
