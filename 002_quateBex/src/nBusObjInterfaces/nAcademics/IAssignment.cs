/*
 * Contract for an assignment that does not extend IBaseObj. It holds ids, brief and detail text, a
 * groups XML string, and gradebook settings such as MaxPoints, Factor and extra credit. It also
 * holds drop-box settings; IAssignment2 carries much of the same data under other names.
 */
using System;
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
