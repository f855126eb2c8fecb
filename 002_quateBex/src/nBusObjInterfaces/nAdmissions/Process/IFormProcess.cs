/*
 * Carries one application form into processing, with form, app and checklist ids, an optional
 * override mask, and read-only XML strings for applicant, relationship and anomaly data.
 */
using quateBex.nBusObjInterfaces.nAdmissions.Process;

namespace quateBex.nBusObjInterfaces.nAdmissions.Process {
	public interface IFormProcess : IBaseObj {
		int AppFormId { get; set; }
		int AppId { get; set; }
    int ChecklistId { get; set; }
    int? AdmOfficerId { get; set; }
    int? OverrideMask { get; set; }
    string ApplicantXml { get; }
		string RelationshipXml { get; }
    string AnomalyXml { get; }
    int ProcessCenterType { get; set; }
  }
}
