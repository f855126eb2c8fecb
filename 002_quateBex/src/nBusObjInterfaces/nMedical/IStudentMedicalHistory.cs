/*
 * Contract for a dated medical history entry for a student within a history category, with
 * encrypted comments and description.
 */
using System;

namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IStudentMedicalHistory : quateBex.nBusObjInterfaces.IBaseObj 
    {
        Nullable<int> Id { get; set; }
        DateTime Date { get; set; }
        int StudentId { get; set; }
        int MedicalHistoryCategoryId { get; set; }
        string CommentsEncrypted { get; set; }
        string DescriptionEncrypted { get; set; }
    }
}
