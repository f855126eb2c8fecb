/*
 * Contract for a student's allergy over a start date and optional end, with encrypted notes,
 * reaction and minor and major treatments. Medications, security and attachments come as read-only
 * XML strings.
 */
using System;

namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IStudentMedicalAllergy : quateBex.nBusObjInterfaces.IBaseObj 
    {
        Nullable<int> Id { get; set; }
        int StudentId { get; set; }
        int MedicalAllergyId { get; set; }
        DateTime Start { get; set; }
        Nullable<DateTime> End { get; set; }
        string NotesEncrypted { get; set; }
        string ReactionEncrypted { get;set; }
        string MinorTreatmentEncrypted { get;set;}
        string MajorTreatmentEncrypted { get; set; }
        string MedicationListXml { get; }
        string SecurityListXml { get; }
        string AttachmentListXml { get; }
    }


}
