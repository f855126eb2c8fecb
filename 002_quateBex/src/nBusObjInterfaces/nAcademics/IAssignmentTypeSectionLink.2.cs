/*
 * Holds an assignment type's settings for one section and marking period: calculation method,
 * scale, weight, number to drop and default max points.
 */
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAcademics;

namespace quateBex.nBusObjInterfaces.nAcademics
{
  public interface IAssignmentTypeSectionLink : IBaseObj
  {
    int AssignmentTypeId { get; set; }
    int SectionId { get; set; }
    int MarkingPeriodId { get; set; }
    int CalcMethod { get; set; }
    int ScaleId { get; set; }
    decimal Weight { get; set; }
    int NumToDrop { get; set; }
    decimal DefaultMaxPoints { get; set; }
  }
}
