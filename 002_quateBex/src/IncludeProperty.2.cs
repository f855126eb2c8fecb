/*
 * A property attribute holding one property name, given at construction and changeable through
 * PropertyName; at most one may be applied to a property.
 */
namespace quateBex
{
    using System;

    /// <summary>
    /// IncludeProperty
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class IncludeProperty : Attribute 
    {
        protected string _propertyName;

        public IncludeProperty(string propertyName)
        {
            _propertyName = propertyName;
        }

        public string PropertyName
        {
            get { return _propertyName; }
            set { _propertyName = value; }
        }
    }
}
