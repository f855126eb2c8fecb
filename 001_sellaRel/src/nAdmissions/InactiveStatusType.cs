/*
 * Holds one inactive-status type read from the database (its id, name and sort order), each mapped
 * to a result column by DALColumn and exposed to the DataContract serializer.
 */
using System.Runtime.Serialization;
using quateBex;
using nBusObjInterfaces = quateBex.nBusObjInterfaces.nAdmissions;

namespace sellaRel.nAdmissions
{
    [DataContract]
    public class InactiveStatusType : BaseObj, nBusObjInterfaces.IInactiveStatusType
    {
        #region Properties
        [DALColumn("inactive_status_type_id")]
        [DataMember]
        public int? InactiveStatusTypeId { get; set; }

        [DALColumn("inactive_reason")]
        [DALColumn("short_description")]
        [DataMember]
        public string InactiveStatusTypeName { get; set; }

        [DALColumn("sort_order")]
        [DataMember]
        public int? SortOrder { get; set; }
        #endregion
    }
}
