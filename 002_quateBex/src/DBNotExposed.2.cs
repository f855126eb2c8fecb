/*
 * Marks a property with a Recurse flag that defaults to false when the parameterless constructor
 * is used. XboNotExposed derives from it, so an attribute lookup by the DBNotExposed type also
 * matches XboNotExposed markers.
 */
namespace quateBex
{
    using System;

    /// <summary>
    /// DBNotExposed
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class DBNotExposed : Attribute
    {
        private bool _recurse_into;

        public DBNotExposed() : this(false)
        {
        }

        public DBNotExposed(bool recurse)
        {
            _recurse_into = recurse;
        }

        public bool Recurse
        {
            get { return _recurse_into; }
            set { _recurse_into = value; }
        }
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class XboNotExposed : DBNotExposed
    {
        /// <summary>
        /// Chains implicitly to the base parameterless constructor, so Recurse starts false here.
        /// </summary>
        public XboNotExposed()
        {
        }
    }


}
