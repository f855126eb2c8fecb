/*
 * A property attribute holding one column name, given at construction and changeable later through
 * ColumnName; AllowMultiple is false, so a property carries at most one.
 */
namespace quateBex
{
    using System;

    /// <summary>
    /// DBColumn
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class DBColumn : Attribute
    {
        protected string _column_name;

        public DBColumn(string column_name)
        {
            _column_name = column_name;
        }

        public string ColumnName
        {
            get { return _column_name; }
            set { _column_name = value; }
        }
    }
}
