/*
 * Describes one business directory entry: contact details, address, distance, up to five label and
 * value pairs, and a subcategory. It also loads a group's entries from the school's data provider.
 * The id is kept in the base object's internal_id rather than in a field of its own. The static
 * loader fills a list by mapping each reader row onto the properties by DALColumn name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDalInterfaces;

namespace sellaRel.nContent
{
    [DataContract]
    public class BusinessIndexItem : BaseObj, IBusinessIndex
    {
        /// <summary>
        /// Reads and writes through internal_id, so the two always agree. While internal_id is null
        /// the id reads as 0, and setting Id to 42 makes internal_id 42.
        /// </summary>
        [DataMember, DALColumn("id")]
        public int Id
        {
            get
            {
                if (this.internal_id != null)
                {
                    return (int)this.internal_id;
                }
                return 0;

            }
            set
            {
                this.internal_id = value;
            }
        }


        [DataMember, DALColumn("business")]
        public string Name { get; set; }

        [DataMember, DALColumn("description")]
        public string Description { get; set; }

        [DataMember, DALColumn("phone_number")]
        public string PhoneNumber { get; set; }

        [DataMember, DALColumn("address_1")]
        public string Address1 { get; set; }
        [DataMember, DALColumn("address_2")]
        public string Address2 { get; set; }
        [DataMember, DALColumn("town")]
        public string Town { get; set; }
        [DataMember, DALColumn("state")]
        public string State { get; set; }

        [DataMember, DALColumn("zip")]
        public string Zip { get; set; }

        [DataMember, DALColumn("has_address")]
        public bool HasAddress { get; set; }

        /// <summary>
        /// Distance is held as text exactly as the provider returns it, not as a number.
        /// </summary>
        [DataMember, DALColumn("distance")]
        public string Distance { get; set; }

        [DataMember, DALColumn("webpage")]
        public string Webpage { get; set; }

        [DataMember, DALColumn("user_defined_label1")]
        public string UserDefinedLabel1 { get; set; }

        [DataMember, DALColumn("user_defined_label2")]
        public string UserDefinedLabel2 { get; set; }

        [DataMember, DALColumn("user_defined_label3")]
        public string UserDefinedLabel3 { get; set; }

        [DataMember, DALColumn("user_defined_label4")]
        public string UserDefinedLabel4 { get; set; }

        [DataMember, DALColumn("user_defined_label5")]
        public string UserDefinedLabel5 { get; set; }

        [DataMember, DALColumn("user_defined_value1")]
        public string UserDefinedValue1 { get; set; }

        [DataMember, DALColumn("user_defined_value2")]
        public string UserDefinedValue2 { get; set; }

        [DataMember, DALColumn("user_defined_value3")]
        public string UserDefinedValue3 { get; set; }

        [DataMember, DALColumn("user_defined_value4")]
        public string UserDefinedValue4 { get; set; }

        [DataMember, DALColumn("user_defined_value5")]
        public string UserDefinedValue5 { get; set; }

        [DataMember, DALColumn("subcategory_id")]
        public int SubcategoryId { get; set; }

        [DataMember, DALColumn("subcategory")]
        public string Subcategory { get; set; }

        [DataMember, DALColumn("groupname")]
        public string GroupName { get; set; }




        #region Methods

        /// <summary>
        /// Casts the provider directly to the business index interface, so a provider lacking it
        /// throws InvalidCastException here. bySubCategory and loggedInUserId pass through
        /// unchanged, null included, and each returned row becomes one item.
        /// </summary>
        public static List<BusinessIndexItem> BusinessIndexItemsViewPC(int schoolId, int groupId, bool? bySubCategory, int? loggedInUserId)
        {
            var list = cCBO.FillList<BusinessIndexItem>(((IDbDataProviderForBusinessIndex)DbProviderFactory.GetDbProvider(schoolId)).BusinessIndexItemsViewPC(groupId, bySubCategory, loggedInUserId));


            return list;
        }

        #endregion

    }
}
