/*
 * Maps one external tool provider's settings and loads, saves and deletes them through the
 * school's LTI data provider. LtiProviderGet builds a provider from a result set whose first table
 * is the provider row, the second its domains and the third its parameters. Saves flatten the
 * parameter list to XML through LtiParameter and send it with the object itself to one save call
 * used for both create and update. Delete turns the database's in-use error into a business
 * exception. Computed properties derive domain XML and a context bit mask from the loaded fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using System.Xml.Linq;
using quateBex;
using quateBex.nBusObjInterfaces.nLti;
using quateBex.nDalInterfaces;

using sellaRel.nBlExceptions;
using sellaRel.nTools;

namespace sellaRel.nLti
{
    [DataContract]
    public class LtiProvider : BaseObj, ILtiProvider
    {
        [DataMember]
        [DALColumn("lti_provider_id")]
        public int ProviderId { get; set; }

        [DataMember]
        [DALColumn("lti_gallery_id")]
        public int GalleryId { get; set; }

        [DataMember]
        [DALColumn("active_ind")]
        public bool ActiveInd { get; set; }

        [DataMember]
        [DALColumn("lti_provider_name")]
        public string ProviderName { get; set; }

        [DataMember]
        [DALColumn("lti_provider_description")]
        public string ProviderDescription { get; set; }

        [DataMember]
        [DALColumn("lti_version_id")]
        public int? LtiVersionId { get; set; }

        [DataMember]
        [DALColumn("credentials_type_id")]
        public int? CredentialsTypeId { get; set; }

        [DataMember]
        [DALColumn("change_credentials_type_flag")]
        public int ChangeCredentialsTypeFlag { get; set; }

        [DataMember]
        [DALColumn("launch_url")]
        public string LaunchUrl { get; set; }

        [DataMember]
        [DALColumn("consumer_key")]
        public string ConsumerKey { get; set; }

        [DataMember]
        [DALColumn("shared_secret")]
        public string SharedSecret { get; set; }

        [DataMember]
        [DALColumn("topic_ind")]
        public bool? TopicInd { get; set; }

        [DataMember]
        [DALColumn("bb_ind")]
        public bool? BbInd { get; set; }

        [DataMember]
        [DALColumn("assignment_ind")]
        public bool? AssignmentInd { get; set; }

        [DataMember]
        [DALColumn("assessment_ind")]
        public bool? AssessmentInd { get; set; }

        [DataMember]
        [DALColumn("discussion_ind")]
        public bool? DiscussionInd { get; set; }

        [DataMember]
        [DALColumn("change_context_flag")]
        public int ChangeContextFlag { get; set; }

        [DataMember]
        [DALColumn("consent_screen_ind")]
        public bool? ConsentScreenInd { get; set; }

        [DataMember]
        [DALColumn("change_consent_screen_flag")]
        public int ChangeConsentScreenFlag { get; set; }

        [DataMember]
        [DALColumn("outcomes_ind")]
        public bool? OutcomesInd { get; set; }

        [DataMember]
        [DALColumn("change_outcomes_flag")]
        public int ChangeOutcomesFlag { get; set; }

        [DataMember]
        [DALColumn("messages_ind")]
        public bool? MessagesInd { get; set; }

        [DataMember]
        [DALColumn("change_messages_flag")]
        public int ChangeMessagesFlag { get; set; }

        [DataMember]
        [DALColumn("send_user_name")]
        public int? SendUserName { get; set; }

        [DataMember]
        [DALColumn("send_user_email")]
        public int? SendUserEmail { get; set; }

        [DataMember]
        [DALColumn("send_user_role")]
        public int? SendUserRole { get; set; }

        [DataMember]
        [DALColumn("send_user_image")]
        public int? SendUserImage { get; set; }

        [DataMember]
        [DALColumn("change_privacy_flag")]
        public int ChangePrivacyFlag { get; set; }

        [DataMember]
        [DALColumn("presentation_target")]
        public int? PresentationTarget { get; set; }

        [DataMember]
        [DALColumn("presentation_height")]
        public int? PresentationHeight { get; set; }

        [DataMember]
        [DALColumn("presentation_width")]
        public int? PresentationWidth { get; set; }

        [DataMember]
        [DALColumn("change_presentation_flag")]
        public int ChangePresentationFlag { get; set; }

        [DataMember]
        [DALColumn("change_parameter_flag")]
        public int ChangeParameterFlag { get; set; }

        [DataMember]
        [DALColumn("can_edit_ind")]
        public bool? CanEditInd { get; set; }

        [DataMember]
        [DALColumn("can_delete_ind")]
        public bool? CanDeleteInd { get; set; }

        [DataMember]
        [DALColumn("modified_date")]
        public DateTime ModifiedDate { get; set; }

        [DataMember]
        [DALColumn("modified_by")]
        public string ModifiedBy { get; set; }

        [DataMember]
        [DALColumn("outcomes_placements_ind")]
        public bool? OutcomesPlacementsInd { get; set; }

        [DataMember]
        [DALColumn("bb_placements_ind")]
        public bool? BbPlacementsInd { get; set; }

        [DataMember]
        [DALColumn("topic_placements_ind")]
        public bool? TopicPlacementsInd { get; set; }

        [DataMember]
        [DALColumn("assignment_placements_ind")]
        public bool? AssignmentPlacementsInd { get; set; }

        [DataMember]
        [DALColumn("assessment_placements_ind")]
        public bool? AssessmentPlacementsInd { get; set; }

        [DataMember]
        [DALColumn("discussion_placements_ind")]
        public bool? DiscussionPlacementsInd { get; set; }

        /// <summary>
        /// Has no column mapping; LtiProviderGet fills it from the second table.
        /// </summary>
        [DataMember]
        public List<LtiDomain> Domains { get; set; }

        /// <summary>
        /// Rebuilt from Domains on every read; null when there are no domains.
        /// </summary>
        public string DomainsXml
        {
            get
            {
                return GetDomainsXml();
            }
        }

        /// <summary>
        /// Null unless ChangeContextFlag is positive; see GetContextInd for the bit values.
        /// </summary>
        public int? ContextInd
        {
            get
            {
                return GetContextInd();
            }
        }

        [DataMember]
        [DALColumn("context_options")]
        public int? ContextOptions { get; set; }

        [DataMember]
        [DALColumn("presentation_target_options")]
        public int? PresentationTargetOptions { get; set; }

        /// <summary>
        /// Has no column mapping; LtiProviderGet fills it from the third table, and ParametersXml
        /// renders it again on every access.
        /// </summary>
        [DataMember]
        public List<LtiParameter> Parameters { get; set; }

        public string ParametersXml
        {
            get
            {
                return LtiParameter.GetParametersXml(Parameters);
            }
        }
        
        public static List<LtiProvider> LtiProviderListGet(int schoolId, int userId, int scope)
        {
            IDataReader oIDR = ((IDbDataProviderForLti)DbProviderFactory.GetDbProvider(schoolId)).LtiProviderListGet(userId, scope);
            List<LtiProvider> ltiProviderList = cCBO.FillList<LtiProvider>(oIDR, true);

            return ltiProviderList;
        }

        /// <summary>
        /// Returns null when the result set has no tables. Domains and parameters are attached only
        /// when a provider was read, and a missing second or third table leaves that list null.
        /// </summary>
        public static LtiProvider LtiProviderGet(int schoolId, int userId, int providerId)
        {
            LtiProvider ltiProvider = null;

            // The DataSet is disposed at the end of this block, so the readers made from its
            // tables are used only inside it.
            using (DataSet ltiDs = ((IDbDataProviderForLti)DbProviderFactory.GetDbProvider(schoolId)).LtiProviderGet(userId, providerId))
            {
                if (ltiDs.Tables.Count > 0)
                {
                    ltiProvider = cCBO.FillType<LtiProvider>(ltiDs.Tables[0].CreateDataReader());
                }

                if (ltiProvider != null && ltiDs.Tables.Count > 1)
                {
                    ltiProvider.Domains = cCBO.FillList<LtiDomain>(ltiDs.Tables[1].CreateDataReader());
                }

                if (ltiProvider != null && ltiDs.Tables.Count > 2)
                {
                    ltiProvider.Parameters = cCBO.FillList<LtiParameter>(ltiDs.Tables[2].CreateDataReader());
                }
            }

            return ltiProvider;
        }

        /// <summary>
        /// ProviderId is zeroed before the save, so the object is sent with id 0 even if it was
        /// loaded from an existing provider; the id the save returns is stored back and returned.
        /// school_id must have a value here, as in update and delete.
        /// </summary>
        protected override Int32 CreateObject(Int32 loggedInUserId)
        {
            ProviderId = 0;
            string parametersXml = ParametersXml;

            ProviderId = ((IDbDataProviderForLti)DbProviderFactory.GetDbProvider(school_id.Value)).LtiProviderSave(loggedInUserId, parametersXml, this);

            return ProviderId;
        }

        /// <summary>
        /// Same save call as CreateObject but keeps the current ProviderId, then overwrites it with
        /// whatever id the save returns.
        /// </summary>
        protected override Int32 UpdateObject(Int32 loggedInUserId)
        {
            string parametersXml = ParametersXml;

            ProviderId = ((IDbDataProviderForLti)DbProviderFactory.GetDbProvider(school_id.Value)).LtiProviderSave(loggedInUserId, parametersXml, this);

            return ProviderId;
        }

        protected override Int32 DeleteObject(Int32 loggedInUserId)
        {
            try
            {               
                ((IDbDataProviderForLti)DbProviderFactory.GetDbProvider(school_id.Value)).LtiProviderDelete(loggedInUserId, ProviderId);
            }
            catch (Exception eX)
            {
                // A database error whose message contains PROVIDER_IN_USE, in any letter case,
                // becomes a cBLException with Code22; every other error is rethrown by the bare
                // throw, which keeps its stack trace.
                if (eX.Message.IndexOf("PROVIDER_IN_USE", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    throw new cBLException("The provider is in use.", sellaRel.nBlExceptions.ExceptionCode.Code22);
                }

                throw;
            }

            // Returns 0 when the delete succeeds, unlike create and update, which return the id.
            return 0;
        }

        /// <summary>
        /// Each domain becomes an element with attributes d, k and s for its domain, consumer key
        /// and shared secret under a domains root. Null or empty Domains gives null, and a null
        /// value in any of the three throws from XAttribute.
        /// </summary>
        private string GetDomainsXml()
        {
            string xml = null;

            if (Domains != null && Domains.Count > 0)
            {
                IEnumerable<XElement> domains = Domains.Select(d =>
                        new XElement("domain",
                            new XAttribute("d", d.Domain),
                            new XAttribute("k", d.ConsumerKey),
                            new XAttribute("s", d.SharedSecret)
                        )
                    );

                xml = new XElement("domains", domains).ToString();
            }

            return xml;
        }

        /// <summary>
        /// Packs the five placement indicators into bits: Bb 1, Topic 2, Assignment 4, Assessment
        /// 8, Discussion 16. Example: with ChangeContextFlag 1 and only TopicInd and AssignmentInd
        /// true, the result is 2 + 4 = 6. With ChangeContextFlag 0 or less the result is null and
        /// the indicators are not read.
        /// </summary>
        private int? GetContextInd()
        {
            int? ind = null;

            if (ChangeContextFlag > 0)
            {
                ind = 0;

                // When ChangeContextFlag is positive, all five indicators must have values,
                // because casting a null bool? throws InvalidOperationException.
                if ((bool)BbInd)
                {
                    ind += 1;
                }

                if ((bool)TopicInd)
                {
                    ind += 2;
                }

                if ((bool)AssignmentInd)
                {
                    ind += 4;
                }

                if ((bool)AssessmentInd)
                {
                    ind += 8;
                }

                if ((bool)DiscussionInd)
                {
                    ind += 16;
                }
            }

            return ind;
        }
    }
}
