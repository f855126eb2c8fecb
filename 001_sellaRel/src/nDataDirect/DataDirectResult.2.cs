using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using sellaRel.nBlExceptions;
using quateBex.nDataDirect;

namespace sellaRel.nDataDirect
{
    /// <summary>
    /// This class used for fetch all the data from warehouse for Data Direct feature.
    /// </summary>
    public class DataDirectResult : Dictionary<string, object>
    {
        /// <summary>
        /// Returns valid columns from the reader, so the function will not
        /// throw exception for non existing selected columns
        /// If the validColumn list has the key of active column name, then
        /// the valid column list will show the alias name
        /// </summary>
        /// <param name="reader">Reader.</param>
        /// <param name="selectedColumns">Selected Columns.</param>
        /// <returns>Valid column list.</returns>
        private static OutputColumnList GetValidColumns(IDataReader reader, OutputColumnList selectedColumns)
        {
            OutputColumnList validColumns = new OutputColumnList();

            if (reader != null)
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    bool isValidColumn = false;
                    string name = reader.GetName(i);
                    string alias = name;

                    if (selectedColumns != null)
                    {
                        if (selectedColumns.ContainsKey(name))
                        {
                            isValidColumn = true;
                            alias = selectedColumns[name];
                        }
                    }
                    else
                    {
                        isValidColumn = true;
                    }

                    if (isValidColumn)
                    {
                        if (!validColumns.ContainsKey(name))
                        {
                            validColumns.Add(name, alias);
                        }
                    }
                }
            }

            return validColumns;
        }

        /// <summary>
        /// Get the current row of the reader. Get
        /// columns as per the required alias name
        /// </summary>
        /// <param name="reader"> reader positioned on the row.</param>
        /// <param name="outputColumns"> output Columns.</param>
        /// <returns>Returns the DataDirectResult object</returns>
        private static DataDirectResult GetFromReader(IDataReader reader, OutputColumnList outputColumns)
        {
            DataDirectResult dataDirectResult = new DataDirectResult();

            if (reader != null && outputColumns != null)
            {
                foreach (KeyValuePair<string, string> pair in outputColumns)
                {
                    int index = reader.GetOrdinal(pair.Key);
                    if (reader.GetFieldType(index) == typeof(DateTime))
                    {
                        if (reader.IsDBNull(index))
                        {
                            dataDirectResult[pair.Value + "Ticks"] = reader[index];
                        }
                        else
                        {
                            DateTime actualDate = reader.GetDateTime(index);
                            dataDirectResult[pair.Value + "Ticks"] = actualDate.Ticks;
                        }
                    }

                    if (reader.GetFieldType(index) == typeof(string) && !reader.IsDBNull(index))
                    {
                        dataDirectResult[pair.Value] = reader[index].ToString().Trim();
                    }
                    else
                    {
                        dataDirectResult[pair.Value] = reader[index];
                    }
                }
            }

            return dataDirectResult;
        }

        /// <summary>
        /// Get function with 4 input parameters.
        /// </summary>
        /// <param name="schoolId"> school id is required for get DB connection.</param>
        /// <param name="procedureName"> procedure name is required for find the object.</param>
        /// <param name="inputParameters"> input parameters.</param>
        /// <param name="outputColumns"> output Columns.</param>
        /// <returns>Returns the DataDirectResult object</returns>
        public static DataDirectResult Get(int schoolId, string procedureName, List<InputParameter> inputParameters, OutputColumnList outputColumns)
        {
            DataDirectResult dataDirectResult = new DataDirectResult();

            try
            {
                using (IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).GetDataDirect(procedureName, inputParameters))
                {
                    outputColumns = GetValidColumns(reader, outputColumns);

                    if (reader.Read())
                    {
                        dataDirectResult = GetFromReader(reader, outputColumns);
                    }

                    if (!reader.IsClosed)
                    {
                        reader.Close();
                    }
                }
            }
            catch (SqlException exception)
            {
                if (exception.Errors.Count > 0)
                {
                    if (exception.Errors[0].Number == 80001)
                    {
                        throw new cBLAuthorizationException("Invalid Access");
                    }
                }

                throw;
            }

            return dataDirectResult;
        }

        /// <summary>
        /// Get list of rows that are identified by all required paramets. Get
        /// columns as per the required alias name
        /// </summary>
        /// <param name="schoolId"> school id is required for get DB connection.</param>
        /// <param name="procedureName"> procedure name is required for find the object.</param>
        /// <param name="inputParameters"> input parameters.</param>
        /// <param name="outputColumns"> output Columns.</param>
        /// <returns>Returns the list of DataDirectResult object</returns>
        public static List<DataDirectResult> GetList(int schoolId, string procedureName, List<InputParameter> inputParameters, OutputColumnList outputColumns)
        {
            List<DataDirectResult> dataDirectResultList = new List<DataDirectResult>();

            try
            {
                using (IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).GetDataDirect(procedureName, inputParameters))
                {
                    outputColumns = GetValidColumns(reader, outputColumns);

                    while (reader.Read())
                    {
                        DataDirectResult dataDirectResult = GetFromReader(reader, outputColumns);
                        dataDirectResultList.Add(dataDirectResult);
                    }

                    if (!reader.IsClosed)
                    {
                        reader.Close();
                    }
                }
            }
            catch (SqlException exception)
            {
                if (exception.Errors.Count > 0)
                {
                    if (exception.Errors[0].Number == 80001)
                    {
                        throw new cBLAuthorizationException("Invalid Access");
                    }
                }

                throw;
            }

            return dataDirectResultList;
        }
    }
}
