/*
 * Describes one admissions interest and the category it belongs to, with fields mapped to result
 * columns by DALColumn and the category carried both as a nested InterestCategory object and as
 * flat CategoryId and CategoryName values.
 */
using System.Runtime.Serialization;
using quateBex;
using Newtonsoft.Json;
using quateBex.nDalInterfaces;
using clEnum;
using nBusObjInterfaces = quateBex.nBusObjInterfaces.nAdmissions;

namespace sellaRel.nAdmissions
{
    /// <summary>
    /// Lets the DataContract serializer handle an InterestCategory held behind the
    /// IInterestCategory interface.
    /// </summary>
    [KnownType(typeof(InterestCategory))]
    [DataContract]
    public class Interest : BaseObj, nBusObjInterfaces.IInterest
    {
        #region Properties
        [DALColumn("interest_id")]
        [DataMember]
        public int InterestId { get; set; }

        [DALColumn("interest")]
        [DALColumn("short_description")]
        [DataMember]
        public string InterestName { get; set; }

        [DALColumn("prospect_interest")]
        [DataMember]
        public bool InterestShown { get; set; }

        [DALColumn("sort_order")]
        [DataMember]
        public int SortOrder { get; set; }

        [DALColumn("active")]
        [DataMember]
        public bool Active { get; set; }

        /// <summary>
        /// Json.NET writes the concrete type name for this interface-typed property so it can be
        /// rebuilt as InterestCategory when read back.
        /// </summary>
        [DALSubInfo(typeof(InterestCategory))]
        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public nBusObjInterfaces.IInterestCategory InterestCategory { get; set; }

        [DALColumn("interest_category_id")]
        [DALColumn("category_id")]
        [DataMember]
        public int CategoryId { get; set; }

        [DALColumn("category")]
        [DataMember]
        [DALColumn("short_description")]
        public string CategoryName { get; set; }
        #endregion
    }
}
