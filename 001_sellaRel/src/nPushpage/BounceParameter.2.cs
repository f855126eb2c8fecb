/*
 * Reads and writes a school's bounce settings: a header flag and two bounce counts, each mapped to
 * a column. BounceParametersGet logs the read and turns the provider's reader into a single object
 * with cCBO.FillType. BounceParametersUpdate logs the change and passes the current instance, with
 * the user id, to the provider.
 */
using clEnum;
using System.Data.SqlClient;
using System.Data;
using sellaRel;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.Administration;
using System.Xml.Serialization;
using quateBex.nBusObjInterfaces.nPushpage;
using sellaRel.nSetting;

namespace sellaRel.nPushpage
{
    public class BounceParameter : BaseObj, IBounceParameter
    {
        bool _SendIDInHeader;
        int _SoftBounceNumber;
        int _HardBounceNumber;

        [DALColumn("header_id_ind")]
        public bool SendIDInHeader
        {
            get { return _SendIDInHeader; }
            set { _SendIDInHeader = value; }
        }

        [DALColumn("num_soft_to_bad")]
        public int SoftBounceNumber
        {
            get { return _SoftBounceNumber; }
            set { _SoftBounceNumber = value; }
        }

        [DALColumn("num_hard_to_bad")]
        public int HardBounceNumber
        {
            get { return _HardBounceNumber; }
            set { _HardBounceNumber = value; }
        }

        public static BounceParameter BounceParametersGet(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "BounceParametersGet", cEnum.ActionType.Minimal); 
            IDataReader reader = ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolId)).BounceParametersGet();
            // cCBO.FillType builds the single returned object from the reader.
            return cCBO.FillType<BounceParameter>(reader);
        }

        /// <summary>
        /// Saves this instance's current values; loggedInuserID goes both to the log and to the
        /// provider call.
        /// </summary>
        public void BounceParametersUpdate(int schoolID, int loggedInuserID)
        {
            cLogger.LogBLAction(schoolID, loggedInuserID, "BounceParametersUpdate", cEnum.ActionType.Minimal);
            ((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(schoolID)).BounceParametersUpdate(loggedInuserID, this);
        }
    }
}
