/*
 * Attribute, allowed once per property and inherited by overrides, that names one other property
 * as text. Because it cannot be repeated, a property can name only one other property this way.
 */
namespace quateBex
{
    using System;

    /// <summary>
    /// Class IncludeProperty
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class IncludeProperty : Attribute
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IncludeProperty"/> class.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public IncludeProperty(string propertyName)
        {
            // The name is kept as a plain string, so nothing ties it to a real property at compile
            // time.
            this.PropertyName = propertyName;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name of the property.
        /// </summary>
        /// <value>The name of the property.</value>
        public string PropertyName { get; set; }
        #endregion
    }
}
