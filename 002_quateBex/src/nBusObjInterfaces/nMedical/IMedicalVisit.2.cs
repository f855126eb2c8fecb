/*
 * Declares the contracts for student medical records: clinic visits and their follow-up notes,
 * allergies, conditions, history entries, notes and medications, each extending IBaseObj. Every
 * record has a nullable Id. Every record except the visit note links to a student through
 * StudentId, while the note links to its visit through MedicalVisitId. Free-text clinical fields
 * appear only as strings whose names end in Encrypted, and lookups are held as integer ids.
 */
namespace quateBex.nBusObjInterfaces.nMedical
{
    using System;
    using System.Collections.Generic;

    public interface IMedicalVisit : IBaseObj
    {
        int? Id { get; set; }
        int StudentId { get; set; }
        DateTime Date { get; set; }
        /// <summary>
        /// The day and the clock times are kept apart: Date holds the day, while TimeIn and TimeOut
        /// are TimeSpan values.
        /// </summary>
        TimeSpan TimeIn { get; set; }
        TimeSpan TimeOut { get; set; }
        int? MedicalVisitTypeId { get; set; }
        int? MedicalVisitReasonId { get; set; }
        int? MedicalVisitOutcomeId { get; set; }
        int? MedicalVisitScreeningId { get; set; }
        int? MedicationId { get; set; }

        string AssessmentEncrypted { get; set; }
        string InterventionEncrypted { get; set; }
        string NotesEncrypted { get; set; }

        /// <summary>
        /// These readable labels sit beside the matching id properties above, so one visit object
        /// carries both each key and its display text.
        /// </summary>
        string StudentName { get; set; }
        string MedicalVisitType { get; set; }
        string MedicalVisitReason { get; set; }
        string MedicalVisitOutcome { get; set; }
        string MedicalVisitScreening { get; set; }
        string Medication { get; set; }

        string AddedBy { get; set; }
    }

    public interface IMedicalVisitNote : IBaseObj
    {
        int? Id { get; set; }
        int MedicalVisitId { get; set; }
        string NotesEncrypted { get; set; }
        /// <summary>
        /// A note has its own TimeOut, declared separately from the TimeOut on IMedicalVisit.
        /// </summary>
        TimeSpan TimeOut { get; set; }
    }

    public interface IStudentMedicalAllergy : IBaseObj
    {
        int? Id { get; set; }
        int StudentId { get; set; }
        int MedicalAllergyId { get; set; }
        DateTime Start { get; set; }
        /// <summary>
        /// Start is required but End is nullable, so an allergy record can stay open-ended.
        /// </summary>
        DateTime? End { get; set; }

        string NotesEncrypted { get; set; }
        string ReactionEncrypted { get; set; }
        string MinorTreatmentEncrypted { get; set; }
        string MajorTreatmentEncrypted { get; set; }
    }

    public interface IStudentMedicalCondition : IBaseObj
    {
        int? Id { get; set; }
        int StudentId { get; set; }
        int MedicalConditionId { get; set; }
        DateTime Start { get; set; }
        DateTime? End { get; set; }

        string NotesEncrypted { get; set; }      
    }

    public interface IStudentMedicalHistory : IBaseObj
    {
        int? Id { get; set; }
        DateTime Date { get; set; }
        int StudentId { get; set; }
        int MedicalHistoryCategoryId { get; set; }

        string CommentsEncrypted { get; set; }
        string DescriptionEncrypted { get; set; }
    }

    public interface IStudentMedicalNote : IBaseObj
    {
        int? Id { get; set; }
        DateTime Date { get; set; }
        int StudentId { get; set; }
        int MedicalNoteTypeId { get; set; }

        string CommentsEncrypted { get; set; }
        string DescriptionEncrypted { get; set; }
        string TitleEncrypted { get; set; }
    }

    public interface IStudentMedication : IBaseObj
    {
        int? Id { get; set; }
        int StudentId { get; set; }
        int MedicationId { get; set; }
        int MedicationLocationId { get; set; }
        string Dosage { get; set; }
        /// <summary>
        /// Only the per-day frequency is nullable; the frequency code and the seven weekday flags
        /// are plain values that are always present.
        /// </summary>
        int? DosageFrequencyPerDay { get; set; }
        int DosageFrequencyCode { get; set; }

        bool DosageMonday { get; set; }
        bool DosageTuesday { get; set; }
        bool DosageWednesday { get; set; }
        bool DosageThursday { get; set; }
        bool DosageFriday { get; set; }
        bool DosageSaturday { get; set; }
        bool DosageSunday { get; set; }
        DateTime Start { get; set; }
        DateTime? End { get; set; }

        string NotesEncrypted { get; set; }

        /// <summary>
        /// These are plain integer lists, so nothing in the type ties their values to allergy or
        /// condition records.
        /// </summary>
        List<int> Allergies { get; set; }
        List<int> Conditions { get; set; }
    }
}
