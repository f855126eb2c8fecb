/*
 * Marks a property with the name of a database column. It may be stacked several times on one
 * property and is inherited by overrides. The column name and SortOrder can be changed freely,
 * while the Primary value is fixed when the attribute is built.
 */
namespace quateBex
{
    using System;

    /// <summary>
    /// used to map db columns to properties of objects ilke xuser and xschool..
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public class DALColumn : Attribute
    {
        #region Fields 

        /// <summary>
        /// Readonly and set only by the two-argument constructor, so it stays DontCare unless a
        /// Primary value is passed.
        /// </summary>
        private readonly Primary _primaryName;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DALColumn"/> class.
        /// </summary>
        /// <param name="column_name">Name of the column.</param>
        public DALColumn(string column_name)
        {
            // The Primary field keeps its default of zero here, which is DontCare.
            this.ColumnName = column_name;         
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DALColumn"/> class.
        /// </summary>
        /// <param name="column_name">Name of the column.</param>
        /// <param name="primaryName">Name of the primary.</param>
        public DALColumn(string column_name, Primary primaryName)
        {
            this.ColumnName = column_name;
            this._primaryName = primaryName;
        }

        #endregion

        #region Enums

        /// <summary>
        /// which object prefix the primary key column carries
        /// </summary>
        public enum Primary
        {
            DontCare = 0,
            XBO = 1,
            CBO = 2
        }

        #endregion

        #region Properties

        /// <summary>
        /// the name of the column in the db table
        /// </summary>
        /// <value>The name of the column.</value>
        public string ColumnName { get; set; }

        /// <summary>
        /// sometimes the db table returns the primary key as CBO_... when doing a join
        /// </summary>
        /// <value>The name of the primary.</value>
        public Primary PrimaryName
        {
            // There is no setter, so in attribute syntax Primary must be passed as the second
            // constructor argument rather than as a named argument.
            get { return _primaryName; }
        }

        /// <summary>
        /// used for putting config tables in correct order for serialized lists.
        /// </summary>
        /// <value>The sort order.</value>
        public int SortOrder { get; set; }
        #endregion
    }
}
