/*
 * Loads the saved athletic views of the logged-in user for one school. The school's data provider
 * returns the rows, and each row becomes an AthleticView whose only own field is the PresetId read
 * from preset_id.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using sellaRel;
using sellaRel.nBlExceptions;
using NLog;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nSchoolInfo;


namespace sellaRel.nAthletics
{
    [DataContract(Namespace = "")]
    public class AthleticView : BaseObj
    { 
        #region Properties

        [DALColumn("preset_id")]
        [DataMember]
        public int PresetId { get; set; }
        #endregion

        #region Static Methods

        /// <summary>
        /// Gets the athletic views of the logged-in user.
        /// </summary>
        /// <var name="schoolId">School Id</var>
        /// <var name="loggedInUserId">Logged-In User Id</var>
        ///<returns>a list of views</returns>
        /// <exception cref="arg:BBBLDataException"></exception>
        /// <notes></notes>
        public static List<AthleticView> AthleticViewGet(int schoolId, int loggedInUserId)
        {
            //Get the appropriate DbProvider instance using the school ID and used that reference to execute the call.
            IDbDataProviderForAthletics dp = (IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(schoolId);
            // The cast to the athletics interface throws InvalidCastException for a provider that
            // lacks it. The mapped list is returned as it is, with school_id left unset.
            var rdr = dp.AthleticViewGet(loggedInUserId);
            var views = cCBO.FillList<AthleticView>(rdr);

            return views;
        }
        #endregion
    }
}
