/*
 * Lists the groups, each an association name and id, that the school's provider returns for a
 * ContentIDs string passed through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using clEnum;
using quateBex.nDalInterfaces;

namespace sellaRel.nSchoolInfo
{
    [Serializable]
    [DataContract]
    public class SchoolGroup
    {
        [DataMember]
        public string association { get; set; }
        [DataMember]
        public int association_id { get; set; }
        
        public static List<SchoolGroup> SchoolGroupsGet(int schoolId, string ContentIDs)
        {
           return cCBO.FillList<SchoolGroup>(DbProviderFactory.GetDbProvider(schoolId).SchoolGroupsGet(ContentIDs));
        }
    }
}
