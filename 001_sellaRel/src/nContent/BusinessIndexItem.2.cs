/*
 * Represents one business index entry: name, contact details, address, web page, a subcategory,
 * and five pairs of user-defined labels and values. cCBO fills it from provider columns through
 * the DALColumn names. The only operation, BusinessIndexItemsViewPC, reads every row the school's
 * provider returns for a group and maps each row to one item. The identifier is not a field of its
 * own; it is the internal_id inherited from BaseObj.
 */
using System.Collections.Generic;
using quateBex;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nContent
{
    public class BusinessIndexItem : BaseObj, IBusinessIndex
    {
        #region Instance Variables
        private string _name;
        private string _description;
        private string _phone_number;
        private string _address_1;
        private string _address_2;
        private string _town;
        private string _state;
        private string _zip;
        private bool _has_address;
        private string _distance;
        private string _webpage;
        private string _user_defined_label1;
        private string _user_defined_label2;
        private string _user_defined_label3;
        private string _user_defined_label4;
        private string _user_defined_label5;
        private string _user_defined_value1;
        private string _user_defined_value2;
        private string _user_defined_value3;
        private string _user_defined_value4;
        private string _user_defined_value5;
        private int _subcategory_id;
        private string _subcategory;

        #endregion

        #region Data Members

        /// <summary>
        /// Id reads the inherited internal_id and reports 0 when that is unset, so callers never
        /// see null. Setting Id always stores a value, so internal_id is non-null after the id
        /// column is filled.
        /// </summary>
        [DALColumn("id")]
        public int Id { get { if (internal_id.HasValue) { return internal_id.Value; } else { return 0; } } set { internal_id = value; } }
        /// <summary>
        /// Name is mapped from the business column, not from a column called name.
        /// </summary>
        [DALColumn("business")]
        public string Name { get { return _name; } set { _name = value; } }
        [DALColumn("description")]
        public string Description { get { return _description; } set { _description = value; } }
        [DALColumn("phone_number")]
        public string PhoneNumber { get { return _phone_number; } set { _phone_number = value; } }
        [DALColumn("address_1")]
        public string Address1 { get { return _address_1; } set { _address_1 = value; } }
        [DALColumn("address_2")]
        public string Address2 { get { return _address_2; } set { _address_2 = value; } }
        [DALColumn("town")]
        public string Town { get { return _town; } set { _town = value; } }
        [DALColumn("state")]
        public string State { get { return _state; } set { _state = value; } }
        [DALColumn("zip")]
        public string Zip { get { return _zip; } set { _zip = value; } }
        /// <summary>
        /// HasAddress is taken as read from has_address. It is not worked out here from Address1,
        /// Town or the other address fields.
        /// </summary>
        [DALColumn("has_address")]
        public bool HasAddress { get { return _has_address; } set { _has_address = value; } }
        /// <summary>
        /// Distance is kept as text exactly as returned, so no unit conversion, parsing or rounding
        /// happens in this class.
        /// </summary>
        [DALColumn("distance")]
        public string Distance { get { return _distance; } set { _distance = value; } }
        [DALColumn("webpage")]
        public string Webpage { get { return _webpage; } set { _webpage = value; } }
        /// <summary>
        /// Labels and values are numbered 1 to 5. Each label is mapped from its own column,
        /// independently of the value with the same number.
        /// </summary>
        [DALColumn("user_defined_label1")]
        public string UserDefinedLabel1 { get { return _user_defined_label1; } set { _user_defined_label1 = value; } }
        [DALColumn("user_defined_label2")]
        public string UserDefinedLabel2 { get { return _user_defined_label2; } set { _user_defined_label2 = value; } }
        [DALColumn("user_defined_label3")]
        public string UserDefinedLabel3 { get { return _user_defined_label3; } set { _user_defined_label3 = value; } }
        [DALColumn("user_defined_label4")]
        public string UserDefinedLabel4 { get { return _user_defined_label4; } set { _user_defined_label4 = value; } }
        [DALColumn("user_defined_label5")]
        public string UserDefinedLabel5 { get { return _user_defined_label5; } set { _user_defined_label5 = value; } }
        [DALColumn("user_defined_value1")]
        public string UserDefinedValue1 { get { return _user_defined_value1; } set { _user_defined_value1 = value; } }
        [DALColumn("user_defined_value2")]
        public string UserDefinedValue2 { get { return _user_defined_value2; } set { _user_defined_value2 = value; } }
        [DALColumn("user_defined_value3")]
        public string UserDefinedValue3 { get { return _user_defined_value3; } set { _user_defined_value3 = value; } }
        [DALColumn("user_defined_value4")]
        public string UserDefinedValue4 { get { return _user_defined_value4; } set { _user_defined_value4 = value; } }
        [DALColumn("user_defined_value5")]
        public string UserDefinedValue5 { get { return _user_defined_value5; } set { _user_defined_value5 = value; } }
        /// <summary>
        /// SubcategoryId is a non-nullable int, so it stays 0 when the column is never filled.
        /// </summary>
        [DALColumn("subcategory_id")]
        public int SubcategoryId { get { return _subcategory_id; } set { _subcategory_id = value; } }
        [DALColumn("subcategory")]
        public string Subcategory { get { return _subcategory; } set { _subcategory = value; } }
        #endregion

        #region Methods
        /// <summary>
        /// groupId picks the entries. bySubCategory and loggedInUserId are nullable and reach the
        /// provider unchanged, so what a null means is decided there. The provider's reader is
        /// handed straight to FillList, which builds one BusinessIndexItem per row.
        /// </summary>
        public static List<BusinessIndexItem> BusinessIndexItemsViewPC(int schoolId, int groupId, bool? bySubCategory, int? loggedInUserId)
        {
            List<BusinessIndexItem> obj = cCBO.FillList<BusinessIndexItem>(DbProviderFactory.GetDbProvider(schoolId).BusinessIndexItemsViewPC(groupId, bySubCategory, loggedInUserId));
            return obj;
        }
        #endregion
    }
}
