/*
 * Contract for a student's medical condition over a start date and optional end, with encrypted
 * notes and read-only XML lists of medications, security and attachments.
 */
using System;

namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IStudentMedicalCondition : quateBex.nBusObjInterfaces.IBaseObj 
    {
        Nullable<int> Id { get; set; }
        int StudentId { get; set; }
        int MedicalConditionId { get; set; }
        DateTime Start { get; set; }
        Nullable<DateTime> End { get; set; }
        string NotesEncrypted { get; set; }
        string MedicationListXml { get; }
        string SecurityListXml { get; }
        string AttachmentListXml { get; }
    }
}
