/*
 * Runs a procedure chosen by name at call time with a list of InputParameter values, and returns
 * its rows.
 */
using System.Collections.Generic;
using System.Data;
using quateBex.nDataDirect;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForDataDirect
    {
        #region DataDirect
        IDataReader GetDataDirect(string procedureName, List<InputParameter> inputParameters);
        #endregion
    }

}
