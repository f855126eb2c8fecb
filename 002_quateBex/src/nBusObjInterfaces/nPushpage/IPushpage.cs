/*
 * Distribution email contracts: bounce settings with soft and hard bounce numbers, a distribution
 * group whose lists and users are XML strings, and email settings for HTML sending with an
 * alternative text and link.
 */
namespace quateBex.nBusObjInterfaces.nPushpage
{
    public interface IBounceParameter : IBaseObj
    {
        bool SendIDInHeader { get; set; }

        /// <summary>
        /// Two plain int counts; this contract sets no rule on how they relate.
        /// </summary>
        int SoftBounceNumber { get; set; }

        int HardBounceNumber { get; set; }
    }

    /// <summary>
    /// GroupType and GroupStatus are plain ints, not enums, so any int is accepted.
    /// </summary>
    public interface IDistributionGroup : IBaseObj
    {
        int GroupID { get; set; }

        string GroupName { get; set; }

        int GroupType { get; set; }

        int GroupStatus { get; set; }

        string ListXML { get; set; }

        string UserXML { get; set; }
    }

    public interface IEmailSetting : IBaseObj
    {
        bool SendAsHTML { get; set; }

        string AlternativeText { get; set; }

        string AlternativeLink { get; set; }

        string SendAsLinkText { get; set; }
    }
}
