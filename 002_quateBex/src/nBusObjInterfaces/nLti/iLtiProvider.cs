/*
 * Contract for a provider under one gallery, holding a launch URL, key and secret plus the same
 * settings the gallery holds. Here most settings are nullable, so a provider may leave a setting
 * empty, while each Change...Flag stays a plain int. DomainsXml and ContextInd have getters only,
 * so they can be read but not assigned through this contract.
 */
using System;

namespace   quateBex.nBusObjInterfaces.nLti
{
    /// <summary>
    /// This holds data regardign a tool provider which technically is a kind of "mini" gallery. <br/>
    /// It holds the default properites for the tools it contains, just like the ltiGallery.
    /// </summary>
    public interface ILtiProvider : quateBex.nBusObjInterfaces.IBaseObj
    {

        int ProviderId { get; set; }
        int GalleryId { get; set; }
        bool ActiveInd { get; set; }
        string ProviderName { get; set; }
        string ProviderDescription { get; set; }
        Nullable<int> CredentialsTypeId { get; set; }
        int ChangeCredentialsTypeFlag { get; set; }
        string LaunchUrl { get; set; }
        string ConsumerKey { get; set; }
        string SharedSecret { get; set; }
        Nullable<int> LtiVersionId { get; set; }
        Nullable<bool> TopicInd { get; set; }
        Nullable<bool> BbInd { get; set; }
        Nullable<bool> AssignmentInd { get; set; }
        Nullable<bool> AssessmentInd { get; set; }
        Nullable<bool> DiscussionInd { get; set; }
        int ChangeContextFlag { get; set; }
        Nullable<bool> ConsentScreenInd { get; set; }
        int ChangeConsentScreenFlag { get; set; }
        Nullable<bool> OutcomesInd { get; set; }
        int ChangeOutcomesFlag { get; set; }
        Nullable<bool> MessagesInd { get; set; }
        int ChangeMessagesFlag { get; set; }
        Nullable<int> SendUserName { get; set; }
        Nullable<int> SendUserEmail { get; set; }
        Nullable<int> SendUserRole { get; set; }
        Nullable<int> SendUserImage { get; set; }
        int ChangePrivacyFlag { get; set; }
        Nullable<int> PresentationTarget { get; set; }
        Nullable<int> PresentationHeight { get; set; }
        Nullable<int> PresentationWidth { get; set; }
        int ChangePresentationFlag { get; set; }
        int ChangeParameterFlag { get; set; }
        /// <summary>
        /// CanEditInd and CanDeleteInd are nullable bools, so a caller must treat null separately
        /// from false.
        /// </summary>
        Nullable<bool> CanEditInd { get; set; }
        Nullable<bool> CanDeleteInd { get; set; }
        DateTime ModifiedDate { get; set; }
        string ModifiedBy { get; set; }
        /// <summary>
        /// The six ...PlacementsInd flags parallel OutcomesInd, BbInd, TopicInd, AssignmentInd,
        /// AssessmentInd and DiscussionInd one to one.
        /// </summary>
        Nullable<bool> OutcomesPlacementsInd { get; set; }
        Nullable<bool> BbPlacementsInd { get; set; }
        Nullable<bool> TopicPlacementsInd { get; set; }
        Nullable<bool> AssignmentPlacementsInd { get; set; }
        Nullable<bool> AssessmentPlacementsInd { get; set; }
        Nullable<bool> DiscussionPlacementsInd { get; set; }
        /// <summary>
        /// Callers read the provider's domains as one XML string and cannot assign it here.
        /// </summary>
        string DomainsXml { get; }
        /// <summary>
        /// A nullable int rather than a bool, and read-only, while ContextOptions below is
        /// settable.
        /// </summary>
        Nullable<int> ContextInd { get; }
        Nullable<int> ContextOptions { get; set; }
        Nullable<int> PresentationTargetOptions { get; set; }
    }
}
