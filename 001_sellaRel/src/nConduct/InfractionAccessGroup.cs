/*
 * Describes one access group of an infraction, including its add, display and email flags, and
 * loads those groups for an infraction or reported infraction from the school's conduct data
 * provider, mapping the rows with cCBO.FillList.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using nDalInterfaces = quateBex.nDalInterfaces;

namespace sellaRel.nConduct
{
    [DataContractAttribute()]
    public class InfractionAccessGroup : BaseObj, quateBex.nBusObjInterfaces.nConduct.IInfractionAccessGroup
    {
        [DataMember()]
        [DALColumn("sort_order")]
        public Int32 SortOrder { get; set; }
        [DALColumn("infraction_access_group_id")]
        [DataMember()]
        public Int32 InfractionAccessGroupId { get; set; }
        [DataMember()]
        [DALColumn("infraction_access_group")]
        public String AccessGroup { get; set; }
        [DALColumn("description")]
        [DataMember()]
        public String Description { get; set; }
        /// <summary>
        /// These three flags are booleans here, while Infraction.BuildAccessGroupsXml writes the
        /// matching add, display and email values from strings held on Infraction.
        /// </summary>
        [DALColumn("access_to_add")]
        [DataMember()]
        public Boolean AccessToAdd { get; set; }
        [DALColumn("display_ind")]
        [DataMember()]
        public Boolean DisplayInd { get; set; }
        [DALColumn("email_ind")]
        [DataMember()]
        public Boolean EmailInd{ get; set; }

        /// <summary>
        /// Both ids are nullable and are passed on unchanged; the provider decides how a null id
        /// restricts the rows.
        /// </summary>
        public static List<InfractionAccessGroup> ConductInfractionAccessGroupGet(int schoolId, int loggedInUserId, int? infractionId, int? reportedInfractionId) {
            nDalInterfaces.IDbDataProviderForConduct dp = DbProviderFactory.GetDbProvider(schoolId) as nDalInterfaces.IDbDataProviderForConduct;
            return sellaRel.cCBO.FillList<InfractionAccessGroup>(dp.ConductInfractionAccessGroupGet(infractionId, reportedInfractionId)); 
        }
    }
}
