/*
 * The column check behind ValidateFile: every property of the chosen row type that carries
 * ChargeImportRequiredField must have one of its column names (its DALColumn names, else its own
 * name) in the uploaded file's header; each one missing is added to the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace sellaRel.nFinancials.Import
{
    public partial class ChargeImportMatcher
    {
        private void ValidateColumns<T>(string fileName, List<string> missingColumns)
        {
            var fileColumns = new HashSet<string>(DataProvider.GetColumnNames(fileName) ?? new List<string>(), StringComparer.OrdinalIgnoreCase);
            foreach (var property in typeof(T).GetProperties())
            {
                if (!property.IsDefined(typeof(ChargeImportRequiredField), true))
                    continue;
                var names = cCBO.GetInputDalColumnNames(property);
                if (!names.Any(fileColumns.Contains))
                    missingColumns.Add(names[0]);
            }
        }
    }
}
