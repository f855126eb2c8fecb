/*
 * Writes CSV text for charge imports of item type T. The header row comes from T's
 * DALColumn-tagged properties, and each item then gets one row with its values in the same column
 * order. GetTemplateFile sends T's own sample records through the same path as real data. FileName
 * builds a matching .csv name from T's import type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using quateBex;
using quateBex.nBusObjInterfaces.nFinancials.Import;

namespace sellaRel.nFinancials.Import
{
    public class ChargeImportFileWriter<T> : IChargeImportFileWriter where T : class, IChargeImportItem, new()
    {
        public string GetTemplateFile(IChargeImportDataProvider dataProvider)
        {
            // The data provider is set on a fresh T before SampleRecords is read, and those
            // records become the template's data rows.
            IEnumerable<IChargeImportItem> sampleRecords = ((T)new T { DataProvider = dataProvider }).SampleRecords;
            return GetDataFile(sampleRecords.ToList());
        }

        public string GetDataFile(List<IChargeImportItem> dataItems)
        {
            List<string> fileRows = new List<string>();
            List<KeyValuePair<string, PropertyInfo>> properties = GetImportableProperties();

            // The header is always written, so an empty list gives a header-only file. Rows are
            // joined with Environment.NewLine, and no line ending follows the last row.
            fileRows.Add(GetHeaderRow(properties));

            if (dataItems.Count > 0)
            {
                List<PropertyInfo> propertyInfos = properties.Select(p => p.Value).ToList();

                foreach (var item in dataItems)
                {
                    fileRows.Add(GetDataRow(propertyInfos, item));
                }
            }

            return string.Join(Environment.NewLine, fileRows);
        }

        private string GetHeaderRow(List<KeyValuePair<string, PropertyInfo>> properties)
        {
            var items = properties.Select(p => p.Key);
            return string.Join(",", items);
        }

        private string GetDataRow(List<PropertyInfo> propertyInfos, IChargeImportItem item)
        {
            var values = propertyInfos.Select(p => p.GetValue(item)).ToList();

            for (var x = 0; x < values.Count; x++)
            {
                var value = values[x];
                if (value != null)
                {
                    string stringValue = value.ToString();
                    // A value that holds a quote, a comma or Environment.NewLine is wrapped in
                    // quotes with its inner quotes doubled, so say "b", x becomes "say ""b"", x".
                    // Null values stay null, and string.Join writes them as empty fields.
                    if (stringValue.IndexOfAny(new[] { '"', ',' }) != -1 || stringValue.IndexOf(Environment.NewLine) != -1)
                    {
                        values[x] = string.Format("\"{0}\"", stringValue.Replace("\"", "\"\""));
                    }
                }
            }

            return string.Join(",", values);
        }

        private List<KeyValuePair<string, PropertyInfo>> GetImportableProperties()
        {
            // Sorting on a bool puts false first, so properties declared on ChargeImportItem come
            // first and T's own follow. OrderBy is stable, so each group keeps the order
            // cCBO.GetPropertyInfo returned.
            var properties = cCBO.GetPropertyInfo(typeof (T)).OrderBy(i => i.DeclaringType != typeof(ChargeImportItem));
            List<KeyValuePair<string, PropertyInfo>> importableProperties = new List<KeyValuePair<string, PropertyInfo>>();

            foreach (var prop in properties)
            {
                var attribute = (DALColumn) prop.GetCustomAttributes(typeof (DALColumn), false).FirstOrDefault();
                // Only properties with a DALColumn attribute become columns, and its ColumnName is
                // the header text.
                if (attribute != null)
                {
                    importableProperties.Add(new KeyValuePair<string, PropertyInfo>(attribute.ColumnName, prop));
                }
            }

            return importableProperties;
        }

        public string FileName
        {
            get
            {
                T item = new T();

                // Spaces are removed from the type name, so a name such as Tuition Fee gives
                // TuitionFee.csv.
                return string.Format("{0}.csv", ChargeImportCommon.GetImportItemTypeName(item.ImportTypeCode).Replace(" ", string.Empty));
            }
        }
    }
}
