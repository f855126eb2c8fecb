using System;
using System.Data;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Interface to marry the Form ContentType objects to their database access forms
    /// </summary>
    public interface IDbDataProviderForFormContentType
    {
        /// <summary>
        /// This function calls a stored procedure to query the fields/columns which the
        /// given id/user has access based on queryType
        /// </summary>
        /// <param name="userId">The ID of the user whose columns to be accessed</param>
        /// <param name="formId">Id for the form to identify form columns, Login id if the queryType is false</param>
        /// <param name="queryType">Used in Web Entry</param>
        /// <returns>The list of fields for the respective usre</returns>
        IDataReader FormFieldsGetPC(int userId, int formId, bool? queryType); //Used here (Dal.FormContentType) - WebEntry

        /// <summary>
        /// Saves or updates the form responses (based on queryType) to the database.
        /// </summary>
        /// <param name="userId">The ID of the user whose field is to save</param>
        /// <param name="formId">Id for the form to identify form columns, Login id if the queryType is false</param>
        /// <param name="xmlData">XML structure containing all the form info</param>
        /// <returns>-1 if it is succesful, -1 otherwise</returns>
        int FormDataSavePC(int userId, int formId, string xmlData); //Used here (Dal.FormContentType) - WebEntry
        
        /// <summary>
        /// Used to list the categories for a content type 
        /// </summary>       
        IDataReader FormContentCategoryList(int loggedInUserId, string search, Nullable<Int32> rowsPerPage, Nullable<Int32> pageNumber);
    }
}
