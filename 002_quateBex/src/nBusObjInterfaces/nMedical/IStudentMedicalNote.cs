/*
 * Contract for a dated medical note on a student, typed by note type id, whose title, description
 * and comments are all stored encrypted.
 */
using System;

namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IStudentMedicalNote : quateBex.nBusObjInterfaces.IBaseObj 
    {
        Nullable<int> Id { get; set; }
        DateTime Date { get; set; }
        int StudentId { get; set; }
        int MedicalNoteTypeId { get; set; }
        string CommentsEncrypted { get; set; }
        string DescriptionEncrypted { get; set; }
        string TitleEncrypted { get; set; }
    }
}
