/*
 * Contract that links one assignment instance to a section within a school and marking period.
 * Assigned and due moments are stored as separate date and time parts, and publish flags sit
 * alongside them.
 */
using System;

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
        /// <summary>
        /// These two have only getters, so unlike ADate/ATime and DDate/DTime they cannot be set
        /// through this contract.
        /// </summary>
        DateTime DateAssigned { get; }
        DateTime DateDue { get; }
        bool PublishInd { get; set; }
        bool PublishOnAssignedInd { get; set; }
        int MarkingPeriodId { get; set; }

    }

}
