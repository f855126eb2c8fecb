/*
 * Contract for an assignment type with a code and major and inactive flags. Its per-section
 * grading settings are held as a list of IAssignmentTypeSectionLink.
 */
using System.Collections.Generic;

namespace quateBex.nBusObjInterfaces.nAcademics
{
    public interface IAssignmentType : IBaseObj
    {
        int AssignmentTypeId { get; set; }
        string ShortDescription { get; set; }
        bool Major { get; set; }
        bool Inactive { get; set; }
        string Code { get; set; }
        List<IAssignmentTypeSectionLink> AssignmentTypeSectionLinks { get; set; }
    }

}
