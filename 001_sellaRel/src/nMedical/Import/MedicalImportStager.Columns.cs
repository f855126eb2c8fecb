/*
 * The column check behind ValidateFiles: every property of the import item type that carries
 * MedicalImportRequiredField must have one of its column names (its DALColumn names, else its own
 * name) in the uploaded file's header. Each missing column name is added to the error list; a file
 * that was not given is not checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace sellaRel.nMedical.Import
{
    public partial class MedicalImportStager
    {
        private void ValidateColumns<T>(string fileName, List<string> errors)
        {
            if (string.IsNullOrEmpty(fileName))
                return;

            var fileColumns = new HashSet<string>(DataProvider.GetColumnNames(fileName) ?? new List<string>(), StringComparer.OrdinalIgnoreCase);
            foreach (var property in typeof(T).GetProperties())
            {
                if (!property.IsDefined(typeof(MedicalImportRequiredField), true))
                    continue;
                var names = cCBO.GetInputDalColumnNames(property);
                if (!names.Any(fileColumns.Contains))
                    errors.Add(names[0]);
            }
        }
    }
}
