/*
 * Holds one association name and id, and loads the list of them for a school, passing the
 * ContentIDs string through unchanged to the school's data provider.
 */
#region Namespaces
#region System
using System;
using System.Collections.Generic;
#endregion
#region quateBex
using quateBex;
using quateBex.nDalInterfaces;
#endregion
#endregion

namespace sellaRel.nSchoolInfo
{
    [Serializable]
    public class SchoolGroup
    {
        public string association { get; set; }
        public int association_id { get; set; }

        public static List<SchoolGroup> SchoolGroupsGet(int schoolId, string ContentIDs)
        {
            return cCBO.FillList<SchoolGroup>(DbProviderFactory.GetDbProvider(schoolId).SchoolGroupsGet(ContentIDs));
        }

    }
}
