/*
 * Lookup contract for a sending school type: a nullable id and a name.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
	public interface ISendingSchoolType : IBaseObj
    {
        int? SchoolTypeId { get; set; }
        String Name { get; set; }
	}
}
