/*
 * Loads the athletic views for a user. The school's database provider returns a reader, and
 * cCBO.FillList maps its rows onto AthleticView objects, with the preset_id column filling
 * PresetId.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using sellaRel.nGroups;
using sellaRel.nSchoolInfo;
using clEnum;
using quateBex;

namespace sellaRel.nAthletics
{
    [DataContract(Namespace = "")]
    public class AthleticView : BaseObj
    {
        [DataMember]
        [DALColumn("preset_id")]
        public int PresetId { get; set; }

        #region GetMethods

        /// <summary>
        /// Gets the athletic views
        /// </summary>
        /// <returns></returns>
        public static List<AthleticView> AthleticViewGet(int schoolId, int loggedInUserId)
        {
            // The school id only selects the provider; the query itself gets just the logged-in
            // user id.
            IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).AthleticViewGet(loggedInUserId);
            
            quateBex.cList<AthleticView> athleticViews = cCBO.FillList<AthleticView>(reader);

            return athleticViews;
        }
        
        
        
        #endregion
        

    }
}
