/*
 * Declares the data calls for admissions inquiry lookups (current grades, referral types,
 * sources), the onboarding import and migration of inquiry data, and the deletion of application
 * requests.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nInquiry;

namespace quateBex.nDalInterfaces {
    public interface IDbDataProviderForInquiry {
        /// <summary>
        /// Each lookup getter takes a nullable id, so it can be called with or without one; each
        /// list update sends the whole list as XML.
        /// </summary>
        IDataReader InqCurrentGradeGet(int? sendingGradeId);
        void InqCurrentGradeListUpdate(string gradesXml, int loggedInUserId);
        IDataReader InqReferralTypeGet(int? referralTypeId);
        void InqReferralTypeListUpdate(string referralTypeXml, int loggedInUserId);
        IDataReader InqSourceGet(int? sourceId);
        void InqSourceListUpdate(string sourcesXml, int loggedInUserId);
        IDataReader OnboardInquiryMigrationStatusGet(int loggedInUserId);
        void OnboardInquiryFormImport(int loggedInUserId, bool? reImport);
        void OnboardInquiryDataMigrate(int loggedInUserId);
        void ApplicationRequestDelete(IApplicationRequest request);
    }
}
