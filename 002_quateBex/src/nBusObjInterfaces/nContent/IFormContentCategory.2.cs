
namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IFormContentCategory : IBaseObj
    {
        int group_id { get; set; }

        string group_name { get; set; }

        string FormIntro { get; set; }

        int? InquiryFormNotificationTypeId { get; set; }

        /// <summary>
        /// Gets/Sets value of AllowMultiSubmitPrivate.
        /// 1 = Yes
        /// 2 = No
        /// </summary>
        int MultSubPrivate { get; set; }

        /// <summary>
        /// Gets/Sets value of AllowMultiSubmitPublic.
        /// 1 = Yes
        /// 2 = No
        /// </summary>
        int MultSubPublic { get; set; }

        string PreviewUrl { get; set; }

        int UsedIn { get; set; }

        bool PublicGroupInd { get; set; }

        short IsPublic { get; set; }
    }
}
