/*
 * Attribute, allowed once per property, that records a Type for that property; it only stores the
 * Type and checks nothing about it.
 */
namespace quateBex
{
    using System;

    /// <summary>
    /// Class DALSubInfo
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class DALSubInfo : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DALSubInfo"/> class.
        /// </summary>
        /// <param name="type">The type.</param>
        public DALSubInfo(Type type)
        {
            // A null type is accepted and stored as is.
            this.ClassType = type;
        }

        /// <summary>
        /// Gets or sets the type of the class.
        /// </summary>
        /// <value>The type of the class.</value>
        public Type ClassType { get; set; }
    }
}
