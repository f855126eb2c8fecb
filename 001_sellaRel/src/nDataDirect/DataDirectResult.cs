/*
 * Runs a named database procedure for a school and turns its rows into dictionaries keyed by
 * column names, optionally renamed. GetValidColumns first works out which reader columns to keep
 * and what to call them, and GetFromReader then copies one row's values under those names. Get
 * returns only the first row, while GetList returns every row. A SQL error numbered 80001 becomes
 * an authorization exception; other SQL errors are rethrown to the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using quateBex.nDataDirect;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;

namespace sellaRel.nDataDirect
{
    public class DataDirectResult : Dictionary<string, object>
    {
        /// <summary>
        /// Returns field-to-output-name pairs: with no selection every field maps to itself,
        /// otherwise only fields listed as keys in the selection are kept, renamed to their mapped
        /// value. For example, reader fields id, name and id with selection {name: fullName} give
        /// just {name: fullName}.
        /// </summary>
        internal static OutputColumnList GetValidColumns(IDataReader reader, OutputColumnList selectedColumns)
        {
            OutputColumnList retVal = new OutputColumnList();

            if (reader != null)
            {
                //This will prevent any duplicate keys from being used.
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    bool containsKey = false;
                    string fieldName = reader.GetName(i);
                    string mappedName = fieldName;

                    if (selectedColumns != null)
                    {
                        if (((Dictionary<string, string>)selectedColumns).ContainsKey(fieldName))
                        {
                            containsKey = true;
                            mappedName = ((Dictionary<string, string>)selectedColumns)[fieldName];
                        }
                    }
                    else
                    {
                        containsKey = true;
                    }
                    
                    if (containsKey)
                    {
                        // When a field name repeats in the reader, only the first occurrence is
                        // kept.
                        if (!((Dictionary<string, string>)retVal).ContainsKey(fieldName))
                        {
                            ((Dictionary<string, string>)retVal).Add(fieldName, mappedName);
                        }
                    }
                }
            }

            return retVal;
        }
        /// <summary>
        /// Reads the current row only, so the reader must already be positioned by Read; a null
        /// reader or column list yields an empty dictionary.
        /// </summary>
        internal static DataDirectResult GetFromReader(IDataReader reader, OutputColumnList outputColumns)
        {
            DataDirectResult result = new DataDirectResult();
            if (reader != null && outputColumns != null)
            {
                foreach (KeyValuePair<string, string> column in (Dictionary<string, string>)outputColumns)
                {
                    // Looks each kept field up by name, so for duplicate names GetOrdinal decides
                    // which column is read.
                    int fieldOrdinal = reader.GetOrdinal(column.Key);
                    if (!reader.IsDBNull(fieldOrdinal))
                    {
                        Type valueType = reader.GetFieldType(fieldOrdinal);

                        // A DateTime value gets an extra entry with Ticks appended to its name,
                        // and because the string test below is a separate if, the else branch also
                        // stores the raw value: a column mapped to Created gives both CreatedTicks
                        // and Created.
                        if (valueType == typeof(DateTime))
                        {
                            DateTime val = reader.GetDateTime(fieldOrdinal);
                            result[column.Value + "Ticks"] = val.Ticks;
                        }
                        if (valueType == typeof(String))
                        {
                            // String values are trimmed of surrounding whitespace, which clears
                            // padding from fixed-width character columns.
                            result[column.Value] = reader[fieldOrdinal].ToString().Trim();
                        }
                        else
                        {
                            result[column.Value] = reader[fieldOrdinal];
                        }
                    }
                    else
                    {
                        // Null database values are stored as DBNull.Value rather than left out, so
                        // every kept column is always present as a key.
                        result[column.Value] = DBNull.Value;
                    }
                }
            }
            return result;
        }
        public static DataDirectResult Get(int schoolId, string procedureName, List<InputParameter> inputParameters, OutputColumnList outputColumns)
        {
            DataDirectResult result = new DataDirectResult();
            try
            {
                using (IDataReader reader = ((IDbDataProviderForDataDirect)DbProviderFactory.GetDbProvider(schoolId)).GetDataDirect(procedureName, inputParameters))
                {
                    // The requested columns are replaced by the filtered list, so names the
                    // procedure did not return are never passed to GetOrdinal.
                    outputColumns = GetValidColumns(reader, outputColumns);
                    // Only the first row is read; with no rows the empty result created above is
                    // returned.
                    if (reader.Read())
                    {
                        result = GetFromReader(reader, outputColumns);
                    }
                    if (!reader.IsClosed)
                    {
                        reader.Close();
                    }
                }
            }
            catch (SqlException ex)
            {
                // Only the first error in the collection is checked for 80001.
                if (ex.Errors.Count > 0 && ex.Errors[0].Number == 80001)
                {
                    throw new cBLAuthorizationException("Invalid Access");
                }
                throw;
            }
            return result;
        }
        public static List<DataDirectResult> GetList(int schoolId, string procedureName, List<InputParameter> inputParameters, OutputColumnList outputColumns)
        {
            List<DataDirectResult> results = new List<DataDirectResult>();
            try
            {
                using (IDataReader reader = ((IDbDataProviderForDataDirect)DbProviderFactory.GetDbProvider(schoolId)).GetDataDirect(procedureName, inputParameters))
                {
                    outputColumns = DataDirectResult.GetValidColumns(reader, outputColumns);
                    // Each row becomes its own dictionary, using the same column mapping computed
                    // once before the loop.
                    while (reader.Read())
                    {
                        DataDirectResult result = DataDirectResult.GetFromReader(reader, outputColumns);
                        results.Add(result);
                    }
                    if (!reader.IsClosed)
                    {
                        reader.Close();
                    }
                }
            }
            catch (SqlException ex)
            {
                if (ex.Errors.Count > 0 && ex.Errors[0].Number == 80001)
                {
                    throw new cBLAuthorizationException("Invalid Access");
                }
                throw;
            }
            return results;
        }
    }
}
