/*
 * Holds one student's family billing situation within a school. The getter keys a new instance by
 * school and student, lets the provider fill it and returns it whatever the call returns. Create
 * and update both go through the same save call.
 */
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nFinancials;
using clEnum.cEnum;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class BillingFamilySetting : BaseObj, IBillingFamilySetting
    {
        [DataMember]
        public int StudentId { get; set; }

        /// <summary>
        /// This is non-nullable, so an instance the provider leaves unfilled keeps the enum's
        /// default value.
        /// </summary>
        [DataMember]
        public BillingFamilySituation FamilySituation { get; set; }

        public static BillingFamilySetting BillingFamilySettingGet(int schoolId, int studentId, int loggedInUserId)
        {
            var billingFamilySetting = new BillingFamilySetting
            {
                school_id = schoolId,
                StudentId = studentId
            };

            DbProviderFactory
                .GetDbProvider(schoolId)
                .BillingFamilySettingGet(loggedInUserId, billingFamilySetting);

            return billingFamilySetting;
        }
        /// <summary>
        /// school_id must be set before saving, since .Value throws on null. The return value is
        /// always 0.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();

            DbProviderFactory
                .GetDbProvider(school_id.Value)
                .BillingFamilySettingSave(loggedInUserId, this);

            return 0;
        }
        protected override int UpdateObject(int loggedInUserId)
        {
            NotLoadedFromDb();

            DbProviderFactory
                .GetDbProvider(school_id.Value)
                .BillingFamilySettingSave(loggedInUserId, this);

            return 0;
        }
    }
}
