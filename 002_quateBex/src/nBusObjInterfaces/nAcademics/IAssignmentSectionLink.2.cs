/*
 * Links an assignment index entry to a school section and marking period, with publish flags. The
 * assigned and due moments are settable as separate date and time parts, while DateAssigned and
 * DateDue are read-only.
 */
using System;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAcademics;

namespace quateBex.nBusObjInterfaces.nAcademics
{
  public interface IAssignmentSectionLink
  {
    int AssignmentId { get; set; }
    int AssignmentIndexId { get; set; }
    int SchoolId { get; set; }
    int SectionId { get; set; }
    DateTime InsertDate { get; set; }
    DateTime ADate { get; set; }
    TimeSpan ATime { get; set; }
    DateTime DDate { get; set; }
    TimeSpan DTime { get; set; }
    DateTime DateAssigned { get; }
    DateTime DateDue { get; }
    bool PublishInd { get; set; }
    bool PublishOnAssignedInd { get; set; }
    int MarkingPeriodId { get; set; }
  }
}
