/*
 * Holds one student's drop-box submission for an assignment index entry: a ready flag, detail text
 * and file detail.
 */
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAcademics;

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
