using System.Data;

namespace quateBex.nDalInterfaces
{   
    /// <summary>
    /// All of the data provider methods for the schema 'Dorm'
    /// </summary>
    public interface IDbDataProviderForDorm
    {
        /// <summary>
        /// Gets a list of Dorms and Buildings filtered by school year, building or dorm filter, security and level number
        /// </summary>
        /// <param name="schoolYear"></param>
        /// <param name="filter"></param>
        /// <param name="modifyUserId"></param>
        /// <param name="levelNum"></param>
        /// <returns></returns>
        IDataReader DormsGet(string schoolYear, string filter, int modifyUserId, int levelNum);
    }
}
