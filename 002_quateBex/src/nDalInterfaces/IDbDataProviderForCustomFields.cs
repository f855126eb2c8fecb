/*
 * Declares storage calls for user-defined lookup tables and custom fields. Tables and their values
 * are listed and maintained, fields are saved against a table and grouped by location, and
 * per-record field data is read and written by location and usage id, with the writes passing
 * every value in one XML string.
 */
using quateBex.nBusObjInterfaces.nCustomFields;
using System.Data;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForCustomFields
    {
        IDataReader UserDefinedTableList();

        int UserDefinedTableSave(IUserDefinedTable table);

        void UserDefinedTableDelete(IUserDefinedTable table);

        /// <summary>
        /// Takes the table plus an int to replace with, unlike the plain delete, which takes only
        /// the table.
        /// </summary>
        void UserDefinedTableCleanup(IUserDefinedTable table, int replaceWithValue);

        IDataReader UserDefinedTableValueList(int tableId);

        IDataReader UserDefinedFieldList();

        IDataReader UserDefinedLocationsGet();

        int UserDefinedFieldSave(IUserDefinedField field, IUserDefinedTable table);

        void UserDefinedFieldDelete(IUserDefinedField field);

        IDataReader UserDefinedFieldsByLocation(int locationIndexId);

        IDataReader UserDefinedFieldDataGet(int locationIndexId, int usageId);

        void UserDefinedFieldDataSave(int locationIndexId, int usageId, string fieldsXML, int lastModifyUserId);
    }
}
