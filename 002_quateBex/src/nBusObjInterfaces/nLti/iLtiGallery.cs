/*
 * Contract for the gallery record that holds the default for each tool setting, every one typed as
 * a non-nullable value. Most settings come in pairs: a value such as OutcomesInd and an int
 * Change...Flag beside it. Providers repeat the same names with nullable types, so the gallery
 * always supplies a value where a provider may leave one empty.
 */
using System;

namespace   quateBex.nBusObjInterfaces.nLti
{

    /// <summary>
    /// This is the super passport gallery used to configure/define settings around Tool Providers and Tool Consumers
    /// </summary>
    public interface ILtiGallery : quateBex.nBusObjInterfaces.IBaseObj
    {
        int GalleryId { get; set; }
        bool ActiveInd { get; set; }
        string GalleryName { get; set; }
        string GalleryDescription { get; set; }
        int LtiVersionId { get; set; }
        int CredentialsTypeId { get; set; }
        /// <summary>
        /// An int, not a bool, so it can hold more than two states; the same holds for every
        /// Change...Flag below.
        /// </summary>
        int ChangeCredentialsTypeFlag { get; set; }
        bool TopicInd { get; set; }
        bool BbInd { get; set; }
        bool AssignmentInd { get; set; }
        bool AssessmentInd { get; set; }
        bool DiscussionInd { get; set; }
        int ChangeContextFlag { get; set; }
        bool ConsentScreenInd { get; set; }
        int ChangeConsentScreenFlag { get; set; }
        bool OutcomesInd { get; set; }
        int ChangeOutcomesFlag { get; set; }
        bool MessagesInd { get; set; }
        int ChangeMessagesFlag { get; set; }
        /// <summary>
        /// The four SendUser fields are ints rather than bools, matching the same-named fields on
        /// provider, tool and launch data.
        /// </summary>
        int SendUserName { get; set; }
        int SendUserEmail { get; set; }
        int SendUserRole { get; set; }
        int SendUserImage { get; set; }
        int ChangePrivacyFlag { get; set; }
        int PresentationTarget { get; set; }
        Nullable<int> PresentationHeight { get; set; }
        Nullable<int> PresentationWidth { get; set; }
        int ChangePresentationFlag { get; set; }
        int ChangeParameterFlag { get; set; }
        DateTime ModifiedDate { get; set; }
        string ModifiedBy { get; set; }
        Nullable<int> ContextOptions { get; set; }
        Nullable<int> PresentationTargetOptions { get; set; }
        int ConfigTypeId { get; set; }
        /// <summary>
        /// NOT IN USE: This is no longer used. (see LtiToolPlacement.launchType and LtiProvider.launchType) <br/>
        /// 1 = isIframe iFrame,<br/>
        /// 2 = isWindowOpen Browser Window,  <br/>
        /// 3 = isLtiProvider Lti Link,  <br/>
        /// 4 = isWidget Widget <br/>
        /// </summary>
        int LaunchTypeId { get; set; }
    }
}
