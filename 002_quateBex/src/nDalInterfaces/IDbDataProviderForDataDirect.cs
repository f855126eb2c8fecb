using System.Collections.Generic;
using System.Data;

// ReSharper disable once CheckNamespace
namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// All data provider methods for the schema 'DataDirect'
    /// </summary>
    public interface IDbDataProviderForDataDirect
    {
        /// <summary>
        /// Returns the requested DataDirect query results
        /// </summary>
        /// <param name="procedureName"></param>
        /// <param name="inputParameters"></param>
        /// <returns></returns>
        IDataReader GetDataDirect(string procedureName, List<quateBex.nDataDirect.InputParameter> inputParameters);
    }
}
