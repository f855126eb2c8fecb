/*
 * Attribute holding a single column name for a property, allowed once per property. Unlike
 * DALColumn, it has no Primary or SortOrder value and cannot be stacked.
 */
namespace quateBex
{
    using System;

    /// <summary>
    /// Class DBColumn
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class DBColumn : Attribute
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DBColumn"/> class.
        /// </summary>
        /// <param name="column_name">The column_name.</param>
        public DBColumn(string column_name)
        {
            // The name is stored as given, with no check for null or empty text.
            ColumnName = column_name;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name of the column.
        /// </summary>
        /// <value>The name of the column.</value>
        public string ColumnName { get; set; }
        #endregion
    }
}
