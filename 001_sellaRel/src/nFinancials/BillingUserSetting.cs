/*
 * Holds two billing flags for one user: tuition insurance and late fee. The getter creates the
 * object with the school and user ids, and the provider fills the flags on it in place. Create and
 * update make the same provider save call and both return 0, since no generated id comes back.
 */
using sellaRel.nSecurity;
using sellaRel.nTools;
using quateBex;

namespace sellaRel.nFinancials {
    [System.Runtime.Serialization.DataContract()]
    public class BillingUserSetting : BaseObj, quateBex.nBusObjInterfaces.nFinancials.IBillingUserSetting {

        #region properties

        /// <summary>
        /// Not column-mapped, so it comes only from the caller and is set by the getter before the
        /// provider call.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public int UserId { get; set; }

        [DALColumn("tuition_insurance_ind")]
        [System.Runtime.Serialization.DataMember()]
        public bool TuitionIns { get; set; }

        [System.Runtime.Serialization.DataMember()]
        [DALColumn("late_fee_ind")]
        public bool LateFeeInd { get; set; }
        #endregion

        #region database code

        /// <summary>
        /// The object is returned with whatever flags the provider set; unlike the deposit getter,
        /// there is no not-found check that returns null.
        /// </summary>
        public static BillingUserSetting BillingUserSettingGet(int schoolId, int UserId, int loggedInUserId) {
            
            var obj = new BillingUserSetting {school_id = schoolId, UserId = UserId};
            DbProviderFactory.GetDbProvider(schoolId).BillingUserSettingGet(loggedInUserId, obj);


            return obj;
        }


        /// <summary>
        /// Uses the same provider call as UpdateObject, so creating and updating behave the same
        /// from this class's side.
        /// </summary>
        protected override int CreateObject(int loggedInUserId) {

            NotLoadedFromDb();

            DbProviderFactory.GetDbProvider(school_id.Value).BillingUserSettingSave(loggedInUserId, this);

            return 0;
        }

        protected override int UpdateObject(int loggedInUserId) {
            NotLoadedFromDb();
                                     
            DbProviderFactory.GetDbProvider(school_id.Value).BillingUserSettingSave(loggedInUserId, this);

            return 0;
        }

        #endregion

    }
}
