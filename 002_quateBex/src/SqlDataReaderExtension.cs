/*
 * Extension methods that expose the SqlDataReader inside an Enterprise Library DataReaderWrapper,
 * so callers can use SqlClient-only members on a reader returned by the data provider.
 */
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;

namespace quateBex
{
    public static class SqlDataReaderExtension
    {
        /// <summary>
        /// Return a DataReaderWrapper item typecast as a SQL DataReader if
        /// the provider for the data being used is the MicrosoftSQL Server Provider.
        /// This conversion makes available the ability to perform non-blocking asynchronous operations (for
        /// example, ExecuteXmlReaderAsync) on a column of the XML data type that is returned as a result 
        /// of executing a FOR XML query or a query against an XML data type column.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public static SqlDataReader AsSqlDataReader ( this DataReaderWrapper reader )
        {
            // The cast throws InvalidCastException if the wrapped reader comes from another
            // provider; the method returns the wrapper's own inner reader, so reading from it also
            // moves the wrapper forward.
            return ( SqlDataReader ) reader.InnerReader;
        }

        /// <summary>
        /// Return an IDataReader item typecast as a SQL DataReader if the provider for the data being 
        /// used is the Microsoft SQL Server Provider. This conversion makes available the ability 
        /// to perform non-blocking asynchronous operations (for example, ExecuteXmlReaderAsync) 
        /// on a column of the XML data type that is returned as a result of executing a FOR XML query 
        /// or a query against an XML data type column.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public static SqlDataReader AsSqlDataReader ( this IDataReader reader )
        {
            // Two casts are made: the reader must itself be a DataReaderWrapper and its inner
            // reader must be a SqlDataReader; a DataTableReader, such as the one
            // FilterableViewListGet returns, fails the first cast with InvalidCastException.
            return ( SqlDataReader ) ( ( DataReaderWrapper ) reader ).InnerReader;
        }
    }
}
