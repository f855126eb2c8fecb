/*
 * Numbers application categories as int values 0 to 22 and 34; two extra names reuse existing
 * values.
 */
namespace clEnum.cEnum
{
    public enum AppCategoryEnum
    {
        Admissions = 0,
        PrsCommSent = 1,
        ProspectMailMerge = 2,
        NIS = 3,
        SolicitationForInformation = 4,
        ONLINEFORMCC = 5,
        ONLINEAPPCC = 6,
        AppPaymentsAPS = 7,
        AppEventMgr = 8,
        AppDonationForms = 9,
        AppVolunteerMgr = 10,
        AppApplyEngineV2 = 11,
        Registration = 12,
        Giving = 13,
        ContactUs = 14,
        MyCommittees = 15,
        RenewMembership = 16,
        Donation = 17,
        SurveyDonation = 18,
        SurveyPledge = 19,
        /// <summary>
        /// Stands at 34 though listed between 19 and 20.
        /// </summary>
        OfficialNote = 34,
        Award_Honor = 20,
        MailMergeJobs = 21,
        Invoice = 22,
        /// <summary>
        /// FormOnlineApp equals ONLINEAPPCC (6) and FormVersion equals ONLINEFORMCC (5).
        /// </summary>
        FormOnlineApp = ONLINEAPPCC,
        FormVersion = ONLINEFORMCC
    }
}
