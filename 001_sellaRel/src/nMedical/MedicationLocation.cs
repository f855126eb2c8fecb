/*
 * One school's lookup list of medication locations (where a student's medication is kept), read
 * through the school's medical provider like the other medical lookup lists.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nMedical;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace sellaRel.nMedical
{
    [DataContract]
    public class MedicationLocation : BaseObj, IMedicationLocation
    {
        [DataMember]
        [DALColumn("id")]
        public int? Id { get; set; }

        [DataMember]
        [DALColumn("active")]
        public bool Active { get; set; }

        [DataMember]
        [DALColumn("description")]
        public string Description { get; set; }

        [DataMember]
        [DALColumn("in_use")]
        public bool InUse { get; set; }

        public static List<MedicationLocation> MedicationLocationList(int schoolId)
        {
            return cCBO.FillList<MedicationLocation>(((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId)).MedicationLocationList());
        }
    }
}
