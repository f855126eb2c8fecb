namespace quateBex
{
    using System;

    /// <summary>
    /// DALSubInfo is an attribute for DAL lists entities with infos.
    /// With this attribute we know that property is not a field we should try to load from the DB, but a list of subitems for this object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class DALSubInfo : Attribute { 
        public DALSubInfo  (Type type)
        {
            this.ClassType = type;
        }

        private Type _class_type;
        public Type ClassType 
        { 
            get { return _class_type; } 
            set { _class_type = value; } 
        }
    }

}
