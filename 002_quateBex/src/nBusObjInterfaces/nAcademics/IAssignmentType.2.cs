/*
 * Describes an assignment type, with its code, short description and major flag, plus its
 * per-section settings held as a list of IAssignmentTypeSectionLink.
 */
using System.Collections.Generic;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAcademics;

namespace quateBex.nBusObjInterfaces.nAcademics
{
  public interface IAssignmentType : IBaseObj
  {
    int AssignmentTypeId { get; set; }
    string ShortDescription { get; set; }
    bool Major { get; set; }
    string Code { get; set; }

    List<IAssignmentTypeSectionLink> AssignmentTypeSectionLinks { get; set; }
  }
}
