/*
 * Attribute, allowed once per property and inherited by overrides, that marks a property and
 * carries one Recurse flag. The parameterless constructor chains to the other with false, so both
 * paths set Recurse the same way.
 */
namespace quateBex
{
    using System;

    /// <summary>
    /// Class DBNotExposed
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class DBNotExposed : Attribute
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DBNotExposed"/> class.
        /// </summary>
        public DBNotExposed() : this(false) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DBNotExposed"/> class.
        /// </summary>
        /// <param name="recurse">if set to <c>true</c> [recurse].</param>
        public DBNotExposed(bool recurse)
        {
            // Recurse stays settable afterwards, so a named argument in attribute syntax can still
            // change the value given here.
            Recurse = recurse;
        }
        #endregion

        #region Properties
            /// <summary>
            /// used if property is not a primitive to return then all so you don't have to explicitly add them as [include property]
            /// </summary>
            /// <value><c>true</c> if recurse; otherwise, <c>false</c>.</value>
            public bool Recurse { get; set; }
        #endregion
    }
}
