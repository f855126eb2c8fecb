/*
 * Contract for assignment settings: a default time of day, plus the assignment center's view, date
 * range and display mode as clEnum values.
 */
using System;
using clEnum;

namespace quateBex.nBusObjInterfaces.nAcademics
{
    public interface IAssignmentOptions : IBaseObj

    {
        TimeSpan DefaultTime { get; set; }

        cEnum.AssignmentViews AssignmentCenterView { get; set; }

        cEnum.AssignmentCenterRanges AssignmentCenterRange { get; set; }

        cEnum.AssignmentCenterDisplays AssignmentCenterDisplay { get; set; }
   
    }

}
