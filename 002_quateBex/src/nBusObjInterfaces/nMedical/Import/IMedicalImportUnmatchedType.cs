/*
 * Pairs an import type code with an int count named UnmatchedCount.
 */
namespace quateBex.nBusObjInterfaces.nMedical.Import
{
    using clEnum;

    public interface IMedicalImportUnmatchedType
    {
        cEnum.MedicalImportType ImportTypeCode { get; set; }
        int UnmatchedCount { get; set; }
    }
}
