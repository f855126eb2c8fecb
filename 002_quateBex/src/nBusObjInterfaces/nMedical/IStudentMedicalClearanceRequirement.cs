/*
 * Contract for a student's status on one clearance requirement in a school year: requirement text,
 * completion flag and date, frequency code and an optional duration id.
 */
using System;
using clEnum;

namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IStudentMedicalClearanceRequirement : quateBex.nBusObjInterfaces.IBaseObj 
    {
        int Id { get; set; }
        string Requirement { get; set; }
        bool Completed { get; set; }
        Nullable<DateTime> CompletedDate { get; set; }
        cEnum.MedicalClearanceFrequency FrequencyCode { get; set; }
        Nullable<int> DurationId { get; set; }
        int SchoolYearId { get; set; }
    }
}
