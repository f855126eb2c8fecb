/*
 * Holds one interest category (id, name, sort order and active flag), each mapped to a result
 * column by DALColumn; Interest carries one of these as its nested InterestCategory, and its
 * KnownType attribute names this class.
 */
using System.Runtime.Serialization;
using quateBex;
using Newtonsoft.Json;
using quateBex.nDalInterfaces;
using clEnum;
using nBusObjInterfaces = quateBex.nBusObjInterfaces.nAdmissions;

namespace sellaRel.nAdmissions
{
    [DataContract]
    public class InterestCategory : BaseObj, nBusObjInterfaces.IInterestCategory
    {
        #region Properties
        [DALColumn("category_id")]
        [DataMember]
        public int CategoryId { get; set; }

        [DALColumn("short_description")]
        [DataMember]
        public string CategoryName { get; set; }

        [DALColumn("sort_order")]
        [DataMember]
        public int SortOrder { get; set; }

        [DALColumn("active")]
        [DataMember]
        public bool Active { get; set; }
        #endregion
    }
}
