using System.Data;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// All of the data provider methods for the schema 'Education'
    /// </summary>
    public interface IDbDataProviderForEducation
    {
        /// <summary>
        /// Gets an education item or its list.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="educationId"></param>
        /// <returns></returns>
        IDataReader EducationGet(int? userId, int? educationId);

        /// <summary>
        /// Adds an education item to the system.
        /// </summary>
        /// <param name="modifyUserId"></param>
        /// <param name="sObj"></param>
        /// <returns></returns>
        int EducationAdd(int modifyUserId, IEducation sObj);

        /// <summary>
        /// Deletes an education item from the system.
        /// </summary>
        /// <param name="educationId"></param>
        /// <returns>EducationId</returns>
        int EducationDelete(int educationId);

        /// <summary>
        /// Updates an education item
        /// </summary>
        /// <param name="modUserId"></param>
        /// <param name="education"></param>
        /// <returns></returns>
        void EducationUpdate(int modUserId, IEducation education);

        /// <summary>
        /// Get Education List for specified User
        /// </summary>
        /// <param name="userId"></param>
        /// <returns>IDataReader</returns>
        IDataReader EducationGetList(int? userId);
    }
}
