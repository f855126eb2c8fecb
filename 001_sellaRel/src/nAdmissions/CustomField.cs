/*
 * Holds one custom field as an id, name, value, published flag, ordinal and FormField type, each a
 * plain property over a private field marked DataMember. Unlike the record classes beside it, it
 * has no base class, no interface and no DALColumn tags.
 */
namespace sellaRel.nAdmissions
{
	public class CustomField
	{
	    private int _id;
	    [System.Runtime.Serialization.DataMember]
        public int Id
	    {
	        get { return _id; }
	        set { _id = value; }
	    }

	    private string _name;
	    [System.Runtime.Serialization.DataMember]
	    public string Name
	    {
	        get { return _name; }
	        set { _name = value; }
	    }

	    /// <summary>
	    /// Typed as object, so it can hold a value of any type (value types boxed) or null, and
	    /// callers must cast it to use it.
	    /// </summary>
	    private object _value;
	    [System.Runtime.Serialization.DataMember]
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        private bool _published;
        [System.Runtime.Serialization.DataMember]
        public bool Published
        {
            get { return _published; }
            set { _published = value; }
        }

	    private int _ordinal;
        [System.Runtime.Serialization.DataMember]
        public int Ordinal
	    {
	        get { return _ordinal; }
	        set { _ordinal = value; }
	    }

	    private FormField _type;
        [System.Runtime.Serialization.DataMember]
        public FormField Type
        {
            get { return _type; }
            set { _type = value; }
        }
	}
}
