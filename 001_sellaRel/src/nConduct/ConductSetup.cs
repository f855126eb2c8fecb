/*
 * Holds a school's conduct settings for a level, chiefly whether points are used, and loads them
 * by level number. It saves them through the school's provider. Create and update call the same
 * ConductSetupSave, but creation first marks the object as not loaded from the database.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Web;

using sellaRel;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces.nConduct;



namespace sellaRel.nConduct
{
    [DataContract]
    public class ConductSetup : BaseObj, IConductSetup
    {
            [DataMember]
            public int LevelNum { get; set; }
            [DALColumn("use_points_ind")]
            [DataMember]
            public bool UsePointsInd { get; set; }
            [DataMember]
            public int LastModifiedUserId { get; set; }

        // gets conduct setup for school by level num
            public static List<ConductSetup> ConductSetupGet(int schoolId, int levelNum, int loggedInUserId)
            {
            // Returns a list, so every setup row the provider yields for levelNum is carried
            // through.
            return cCBO.FillList<ConductSetup>(DbProviderFactory.GetDbProvider(schoolId).ConductSetupGet(levelNum));
            }

            /// <summary>
            /// Create/Save data in DB
            /// </summary>
            /// <param name="loggedInUserId">Logged In User</param>
            protected override int CreateObject(int loggedInUserId)
            {
                //  indicate to the db save procedures that we are creating
                this.NotLoadedFromDb();
                // Returns the provider's integer. school_id must have a value or .Value throws.
                return DbProviderFactory.GetDbProvider(school_id.Value).ConductSetupSave(this);
            }

            /// <summary>
            /// Update/Save data in DB
            /// </summary>
            /// <param name="loggedInUserId">Logged In User</param>
            protected override int UpdateObject(int loggedInUserId)
            {
                // Same save as creation, but its result is discarded and 0 is returned.
                DbProviderFactory.GetDbProvider(school_id.Value).ConductSetupSave(this);
                return 0;
            }

    }
}
