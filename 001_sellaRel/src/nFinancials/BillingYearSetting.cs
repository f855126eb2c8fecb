/*
 * Holds the financial payment person id set for a school year's billing. BillingYearSettingList
 * fills one object per returned row from the school's financial provider for the given school
 * year. Saving goes through a single BillingYearSettingSave call whether the object is new or
 * existing.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nFinancials;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class BillingYearSetting : BaseObj, IBillingYearSetting
    {
        [DataMember]
        public int SchoolYearId { get; set; }

        [DataMember]
        [DALColumn("financial_payment_person_id")]
        public int? FinancialPaymentPersonId { get; set; }


        public static List<BillingYearSetting> BillingYearSettingList(int schoolId, int schoolYearId, int loggedInUserId)
        {
            return cCBO.FillList<BillingYearSetting>(
                ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).BillingYearSettingList(loggedInUserId, schoolYearId));
        }

        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();

            // school_id.Value throws if school_id is null, and both create and update return 0
            // whatever the save does.
            IDbDataProviderForFinancials aFinDataProvider = (IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(school_id.Value);
            aFinDataProvider.BillingYearSettingSave(loggedInUserId, this);
            return 0;
        }
        protected override int UpdateObject(int loggedInUserId)
        {
            NotLoadedFromDb();

            IDbDataProviderForFinancials aFinDataProvider = (IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(school_id.Value);
            aFinDataProvider.BillingYearSettingSave(loggedInUserId, this);
            return 0;
        }
    }
}
