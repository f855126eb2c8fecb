/*
 * Holds one interest record: an id, a name, a shown flag, a sort order and an active flag, plus a
 * nested IInterestCategory object and a flat category id and name. The class-level KnownType
 * attribute names InterestCategory as a concrete type for the interface-typed property. Several
 * properties carry two DALColumn names, and InterestName and CategoryName both list
 * "short_description".
 */
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using Newtonsoft.Json;

namespace sellaRel.nAdmissions
{
	[System.Runtime.Serialization.KnownType(typeof(InterestCategory))]
	public class Interest : BaseObj, IInterest
	{
		private int _interestId;
	    [DALColumn("interest_id")]
	    [System.Runtime.Serialization.DataMember]
		public int InterestId
		{
			get { return this._interestId; }
			set { this._interestId = value; }
		}
		
		private string _interestName;
		[DALColumn("short_description")]
		[DALColumn("interest")]
		[System.Runtime.Serialization.DataMember]
		public string InterestName
		{
			get { return _interestName; }
			set { _interestName = value; }
		}
		
		private bool _interestShown;
		[System.Runtime.Serialization.DataMember]
		[DALColumn("prospect_interest")]
		public bool InterestShown
		{
			get { return this._interestShown; }
			set { this._interestShown = value; }
		}

	    private int _sortOrder;
        [System.Runtime.Serialization.DataMember]
        [DALColumn("sort_order")]
	    public int SortOrder
	    {
	        get { return _sortOrder; }
	        set { _sortOrder = value; }
	    }

        private bool _active;
        [System.Runtime.Serialization.DataMember]
        [DALColumn("active")]
        public bool Active
	    {
	        get { return _active; }
	        set { _active = value; }
	    }
	    
		/// <summary>
		/// Declared as the interface IInterestCategory. The Json.NET TypeNameHandling.Objects
		/// setting writes the concrete type name alongside the object so a reader can rebuild it,
		/// and DALSubInfo ties the property to InterestCategory.
		/// </summary>
		private IInterestCategory _interestCategory;
		[JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
		[System.Runtime.Serialization.DataMember]
		[DALSubInfo(typeof(InterestCategory))]
		public IInterestCategory InterestCategory
		{
			get { return this._interestCategory; }
			set { this._interestCategory = value; }
		}

	    /// <summary>
	    /// A flat copy of the category id, held apart from InterestCategory; nothing in this class
	    /// keeps the two in step.
	    /// </summary>
	    private int _categoryId;
	    [DALColumn("category_id")]
        [DALColumn("interest_category_id")]
	    [System.Runtime.Serialization.DataMember]
		public int CategoryId
		{
			get { return this._categoryId; }
			set { this._categoryId = value; }
		}

        private string _categoryName;
        [DALColumn("short_description")]
        [DALColumn("category")]
        [System.Runtime.Serialization.DataMember]
        public string CategoryName
        {
            get { return this._categoryName; }
            set { this._categoryName = value; }
        }
	}
}
