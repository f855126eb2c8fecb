/*
 * Contract for a grade label at a sending school with a nullable id and a non-nullable
 * EquivalentGradeId.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface ISendingGrade : IBaseObj
	{
		int? SendingGradeId {get; set;}
		String SendingGradeLabel {get; set;}
		int EquivalentGradeId {get; set;}
	}
}
