/*
 * Contract for a checklist item category: nullable id and sort order, a name, an integer LockInd
 * and a string Cid.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissionsChecklist;

namespace quateBex.nBusObjInterfaces.nAdmissionsChecklist
{
	public interface IAdmChecklistItemCategory : IBaseObj
	{
		int? ChecklistItemCategoryId { get; set; }
		String Name { get; set; }
		int? SortOrder { get; set; }
		int LockInd { get; set; }
		String Cid { get; set; }
	}
}
