/*
 * Declares an assignment's fields: type, brief and detailed text, groups XML, grade-book and
 * grading flags, points and factor, and drop-box settings. It does not extend IBaseObj, unlike
 * IAssignment2, so it carries no audit fields and no Create or Update methods.
 */
using System;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAcademics;

namespace quateBex.nBusObjInterfaces.nAcademics
{
	public interface IAssignment
	{
		int AssignmentID { get; set; }
		int AssignmentTypeID { get; set; }
		string Brief { get; set; }
		string Detail { get; set; }
		string GroupsXML { get; set; }
		bool IncGradeBook { get; set; }
		string AbbrDescription { get; set; }
		decimal MaxPoints { get; set; }
		decimal Factor { get; set; }
		bool ExtraCredit { get; set; }
		bool IncCumGrade { get; set; }
		bool PublishGrade { get; set; }
		bool HasGrades { get; set; }
		bool DropBoxInd { get; set; }
		DateTime DropBoxLateTime { get; set; }
		int DropBoxNumFiles { get; set; }
	}
}
