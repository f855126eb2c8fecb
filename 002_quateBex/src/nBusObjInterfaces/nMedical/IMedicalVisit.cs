/*
 * Contract for one medical visit by a student: date, time in and optional time out, visit type,
 * reasons, outcome, screening, injury, medication, allergy and condition ids. Assessment,
 * intervention and notes are held encrypted, and display strings give readable names for the ids.
 */
using System;
using System.Collections.Generic;
using clEnum;

namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IMedicalVisit : quateBex.nBusObjInterfaces.IBaseObj
    {
        Nullable<int> Id { get; set; }
        int StudentId { get; set; }
        DateTime Date { get; set; }
        TimeSpan TimeIn { get; set; }
        Nullable<TimeSpan> TimeOut { get; set; }
        Nullable<cEnum.MedicalVisitType> MedicalVisitTypeId { get; set; }
        /// <summary>
        /// A list of reason ids, so one visit can carry several reasons; VisitReasonDescriptions
        /// holds their text.
        /// </summary>
        List<int> VisitReasons { get; set; }
        Nullable<int>MedicalVisitOutcomeId { get; set; }
        Nullable<int> MedicalVisitScreeningId { get; set; }
        Nullable<int> MedicalVisitInjuryId { get; set; }
        Nullable<cEnum.MedicalVisitInjurySeverity> MedicalVisitInjurySeverityId { get; set; }
        Nullable<int> MedicationId { get; set; }
        Nullable<int> MedicalAllergyId { get; set; }
        Nullable<int> MedicalConditionId { get; set; }
        string AssessmentEncrypted { get; set; } //only for writes
        string InterventionEncrypted { get; set; }  //only for writes
        string NotesEncrypted { get; set; }  //only for writes
        bool Invalid { get; set; }
        /// <summary>
        /// From here down, the string fields hold display text matching the ids above, such as
        /// MedicalVisitType for MedicalVisitTypeId.
        /// </summary>
        string StudentName { get; set; }
        string MedicalVisitType { get; set; }
        string VisitReasonDescriptions { get; set; }
        string MedicalVisitScreening { get; set; }
        string MedicalVisitInjury { get; set; }
        string MedicalVisitInjurySeverity { get; set; }
        string Medication { get; set; }
        string MedicalAllergyCondition { get; set; }
        string AddedBy { get; set; }


        int? MedicalVisitReasonId { get; set; }

        string MedicalVisitReason { get; set; }

        string MedicalVisitOutcome { get; set; }
    }


}
