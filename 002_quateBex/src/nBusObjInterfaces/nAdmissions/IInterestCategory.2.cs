/*
 * Contract for an interest category: integer id, name, sort position and a non-nullable Active
 * flag.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface IInterestCategory : IBaseObj
	{
		System.Int32 CategoryId {get; set;}
		String CategoryName {get; set;}
		System.Int32 SortOrder {get; set;}
		bool Active {get; set;}

	}
}
