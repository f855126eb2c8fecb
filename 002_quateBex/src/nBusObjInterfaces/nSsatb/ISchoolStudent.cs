/*
 * One student application entry tied to a log id: request, create, completion and update dates,
 * folio id, name parts, grades, and flags for completion and SSAT scores.
 */
using System;

namespace quateBex.nBusObjInterfaces.nSsatb
{
	public interface ISchoolStudent
	{
		int LogId { get; set; }
		DateTime RequestDate { get; set; }
		DateTime CreateDate { get; set; }
		DateTime CompletionDate { get; set; }
		DateTime LastUpdateDate { get; set; }
		bool HasCompletedApplication { get; set; }
		string FolioId { get; set; }
		string LastName { get; set; }
		string FirstName { get; set; }
		string MiddleName { get; set; }
		string CurrentGrade { get; set; }
		string GradeApplyingFor { get; set; }
		bool HasSSATScores { get; set; }
	}
}
