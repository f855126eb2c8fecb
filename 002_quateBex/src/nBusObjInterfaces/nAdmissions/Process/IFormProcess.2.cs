/*
 * Contract for processing an application form with a checklist id and optional admissions officer
 * id. ApplicantXml, RelationshipXml and AnomalyXml are get-only, so implementations produce them
 * and callers only read them.
 */
using System;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissions.Process
{
	public interface IFormProcess: IBaseObj
	{
		int AppFormId {get; set;}
		int AppId {get; set;}
        int ChecklistId { get; set; }
        int? AdmOfficerId { get; set; }
        String ApplicantXml { get; }
        String RelationshipXml { get; }
        String AnomalyXml { get; }
        int ProcessCenterType { get; set; }
	}
}
