using System.Data;
using quateBex.nBusObjInterfaces.nContent;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// All data provider methods for the schema 'Expectations'
    /// </summary>
    public interface IDbDataProviderForExpectations
    {
        /// <summary>
        /// Gets a list of expectation items for the given section with an option to filter out items based on date
        /// </summary>
        /// <param name="sectionID"></param>
        /// <param name="dateFilter"></param>
        /// <returns></returns>
        IDataReader ExpectationsForSectionGet(int sectionID, int dateFilter);

        /// <summary>
        /// Saves an expectation
        /// </summary>
        /// <param name="content"></param>
        /// <param name="groupXML"></param>
        /// <returns></returns>
        int ExpectationsSave(IAcademicContent content, string groupXML);

        /// <summary>
        /// Deletes an expectation
        /// </summary>
        /// <param name="id"></param>
        /// <param name="lastModifyUserId"></param>
        /// <param name="sectionId"></param>
        void ExpectationsDelete(int id, int lastModifyUserId, int sectionId);

        /// <summary>
        /// Gets a single expectation given the id
        /// </summary>
        /// <param name="sectionID"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        IDataReader ExpectationsGet(int sectionID, int id);

    }
}
