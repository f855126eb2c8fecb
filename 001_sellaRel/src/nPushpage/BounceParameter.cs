using System;

using System.Runtime.Serialization;

namespace sellaRel.nPushpage
{
    using sellaRel.nBlExceptions;
    using quateBex;
    using quateBex.nDalInterfaces;
    using quateBex.nBusObjInterfaces.nPushpage;
    using System.Data;
    using Newtonsoft.Json;

    [DataContract]
    public class BounceParameter : BaseObj, IBounceParameter
    {
        // Fields
        private bool _SendIDInHeader;
        private int _SoftBounceNumber;
        private int _HardBounceNumber;
        
        // Methods
        #region BL static methods
        public static BounceParameter BounceParametersGet(Int32 schoolId, Int32 loggedInUserId)
        {
            IDataReader dr = DbProviderFactory.GetDbProvider(schoolId).BounceParametersGet();

            return cCBO.FillType<BounceParameter>(dr);
        }
        #endregion

        public void BounceParametersUpdate(Int32 schoolID, Int32 loggedInuserID)
        {
            DbProviderFactory.GetDbProvider(schoolID).BounceParametersUpdate(loggedInuserID, this);
        }

        // Properties
        /// <summary>
        /// Gets/Sets value for the SendIDInHeader field in the database. Allows nulls.
        /// </summary>
        /// <returns>bool</returns>
        [DALColumn("header_id_ind")]
        [DataMember]
        public bool SendIDInHeader
        {
            get
            {
                return this._SendIDInHeader;
            }
            set
            {
                this._SendIDInHeader = value;
            }
        }
        /// <summary>
        /// Gets/Sets value for the SoftBounceNumber field in the database. Allows nulls.
        /// </summary>
        /// <returns>int</returns>
        [DALColumn("num_soft_to_bad")]
        [DataMember]
        public int SoftBounceNumber
        {
            get
            {
                return this._SoftBounceNumber;
            }
            set
            {
                this._SoftBounceNumber = value;
            }
        }
        /// <summary>
        /// Gets/Sets value for the HardBounceNumber field in the database. Allows nulls.
        /// </summary>
        /// <returns>int</returns>
        [DALColumn("num_hard_to_bad")]
        [DataMember]
        public int HardBounceNumber
        {
            get
            {
                return this._HardBounceNumber;
            }
            set
            {
                this._HardBounceNumber = value;
            }
        }
    }
}
