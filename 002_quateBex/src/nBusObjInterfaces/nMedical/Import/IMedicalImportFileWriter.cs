/*
 * Produces import files as strings: a template from a data provider, and a data file from a list
 * of items with an isCanadian switch.
 */
namespace quateBex.nBusObjInterfaces.nMedical.Import
{
    using System.Collections.Generic;

    public interface IMedicalImportFileWriter
    {
        string FileName { get; }
        string GetTemplateFile(IMedicalImportDataProvider dataProvider);
        string GetDataFile(List<IMedicalImportItem> dataItems, bool isCanadian);
    }
}
