/*
 * Contract for a student's status on one immunization requirement: its text, required flag,
 * completion and optional completion date.
 */
using System;

namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IStudentMedicalImmunizationRequirement : quateBex.nBusObjInterfaces.IBaseObj
    {
        int Id { get; set; }
        string Requirement { get; set; }
        bool Required { get; set; }
        bool Completed { get; set; }
        Nullable<DateTime> CompletedDate { get; set; }
    }
}
