/*
 * Holds one interest category as a plain data object with an id, a display name, a sort position
 * and an active flag. Each is a get/set property marked DataMember and tagged with a DALColumn
 * name.
 */
using Microsoft.VisualBasic;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using System.Web.UI.WebControls;
using System.Runtime.Serialization;

namespace sellaRel.nAdmissions
{
    public class InterestCategory : BaseObj, IInterestCategory
    {
        int _CategoryId;
        string _CategoryName;
        int _SortOrder;
        bool _Active;

        [DataMember]
        [DALColumn("category_id")]
        public int CategoryId
        {
            get { return _CategoryId; }
            set { _CategoryId = value; }
        }

        /// <summary>
        /// The DALColumn tag on CategoryName is short_description, not a name that matches the
        /// property.
        /// </summary>
        [DataMember]
        [DALColumn("short_description")]
        public string CategoryName
        {
            get { return _CategoryName; }
            set { _CategoryName = value; }
        }

        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder
        {
            get { return _SortOrder; }
            set { _SortOrder = value; }
        }

        [DataMember]
        [DALColumn("active")]
        public bool Active
        {
            get { return _Active; }
            set { _Active = value; }
        }
    }
}
