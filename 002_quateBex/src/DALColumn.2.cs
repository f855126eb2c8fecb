namespace quateBex
{
    using System;

    /// <summary>
    /// DALColumn
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public class DALColumn : Attribute
    {
        /// <summary>
        /// Used by StoredProceduresDAL only. May identify a property as a primary XBO property or DB column.
        /// If included, a primary must be specified for the Update portion, and it must equal ColumnName
        /// </summary>
        public enum Primary
        {
            DontCare = 0,
            XBO = 1,
            CBO = 2,
            // The one column, among several on a property, that is written out (cXBO asks for
            // Primary; the business objects mark it Yes, True or primary).
            Primary = 3,
            Yes = Primary,
            True = Primary,
            primary = Primary
        }
        protected string _column_name;
        private readonly Primary _primaryName = Primary.DontCare;
        private int _sort_order;

        // For callers that name the column through the ColumnName property instead.
        public DALColumn()
        {
        }

        public DALColumn(string columnName)
        {
            _column_name = columnName;
        }

        public DALColumn(string columnName, Primary primaryName)
        {
            _column_name = columnName;
            _primaryName = primaryName;
        }

        // For callers that also give the column's type, and a flag before it; rows are mapped by
        // the property's own type, so only the name is kept.
        public DALColumn(string columnName, Type columnType)
            : this(columnName)
        {
        }

        public DALColumn(string columnName, bool flag, Type columnType)
            : this(columnName)
        {
        }

        public string ColumnName
        {
            get { return _column_name; }
            set { _column_name = value; }
        }

        public Primary PrimaryName
        {
            get { return _primaryName; }
        }

        public int SortOrder
        {
            get { return _sort_order; }
            set { _sort_order = value; }
        }
    }
}
