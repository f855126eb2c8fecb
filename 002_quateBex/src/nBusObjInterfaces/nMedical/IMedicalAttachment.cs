/*
 * Contract for a file attached to a student's medical record, keeping the original file name
 * beside the file name in use.
 */
using System;

namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IMedicalAttachment : quateBex.nBusObjInterfaces.IBaseObj 
    {
        Nullable<int> Id { get; set; }
        string OriginalFileName { get; set; }
        string FileName { get; set; }
        int StudentId { get; set; }

    }

}
