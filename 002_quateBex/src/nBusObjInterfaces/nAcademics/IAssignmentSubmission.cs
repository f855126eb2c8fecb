/*
 * Contract for a student's drop-box submission to an assignment index. It holds a ready flag and
 * strings for text and file detail.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex.nBusObjInterfaces.nAcademics
{
    public interface IAssignmentSubmission
    {
        int DropBoxID { get; set; }
        int StudentUserID { get; set; }
        int AssignmentIndexID { get; set; }
        bool ReadyInd { get; set; }
        string Detail { get; set; }
        string FileDetail { get; set; }
    }
}
