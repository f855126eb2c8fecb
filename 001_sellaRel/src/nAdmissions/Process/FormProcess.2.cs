/*
 * Holds one application form's relationships and anomaly groups for the needs checklist or inquiry
 * screens. It loads them and saves them through the provider chosen by ProcessCenterType.
 * FormProcessGet reads relationship rows and hands them to
 * CandidateRelationships.ParseRelationships together with the applicant, new-user and
 * duplicate-group lists, then loads anomaly groups only on request. The read-only XML properties
 * turn those lists into strings on every access through two private generators, which use the same
 * bit-flag and selection rules as the application save. UpdateObject passes the whole object to
 * the chosen provider.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Script.Serialization;
using System.Xml.Linq;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions.Process;
using quateBex.nDalInterfaces;
using clEnum.nProcessAnomaly;
using Newtonsoft.Json;

#endregion

namespace sellaRel.nAdmissions.Process
{
    // Class: FormProcess
    // Purpose: This class is used to create all  objects and collections related to
    // the Admissions Needs Checklist and Inquiry processing


    // ReSharper disable once InconsistentNaming
    public class FormProcess : BaseObj, IFormProcess
    {
        #region Constructors

        /// <summary>
        /// All four lists start empty rather than null, so the XML properties and the Count check
        /// in UpdateObject work on a freshly built or partly filled object.
        /// </summary>
        public FormProcess()
        {
            Applicant = new List<CandidateRelationships>();
            NewUsers = new List<CandidateRelationships>();
            DupUsers = new List<List<CandidateRelationships>>();
            AnomalyGroups = new List<ProcessAnomalyGroup>();
        }

        #endregion

        #region Constants

        /// <summary>
        /// The same bit values as in ApplicationProcess; GenerateRelXML tests them against each
        /// entry's Changed.
        /// </summary>
        public const uint ChangedUser = (uint) 1;
        public const uint ChangedPhone = (uint) 2;
        public const uint ChangedAddress = (uint) 4;

        #endregion

        #region Class Properties

        [DataMember]
        public int AppFormId { get; set; }

        [DataMember]
        public int AppId { get; set; }

        [DataMember]
        public int ChecklistId { get; set; }

        [DataMember]
        public int? AdmOfficerId { get; set; }

        /// <summary>
        /// UpdateObject compares this value with the eProcessCenterType values to pick the provider
        /// call.
        /// </summary>
        [DataMember]
        public int ProcessCenterType { get; set; }

        [DataMember]
        public List<CandidateRelationships> Applicant { get; set; }

        [DataMember]
        public List<CandidateRelationships> NewUsers { get; set; }

        [DataMember]
        public List<List<CandidateRelationships>> DupUsers { get; set; }

        [DataMember]
        public List<ProcessAnomalyGroup> AnomalyGroups { get; set; }

        /// <summary>
        /// Recomputed on every read and left out of Json.NET output.
        /// </summary>
        [JsonIgnore]
        public string ApplicantXml
        {
            get { return GenerateRelXML(Applicant); }
        }

        [JsonIgnore]
        public string RelationshipXml
        {
            get
            {
                // Flattens the new users, then every duplicate group in list order, into a copy;
                // the source lists are not changed. Example: one new user and groups of 2 and 3
                // give five entries, each still filtered by GenerateRelXML.
                List<CandidateRelationships> relations = new List<CandidateRelationships>(NewUsers);

                foreach (List<CandidateRelationships> dupGroup in DupUsers)
                {
                    relations.AddRange(dupGroup);
                }

                return GenerateRelXML(relations);
            }
        }

        [JsonIgnore]
        public string AnomalyXml
        {
            get { return GenerateAnomalyXML(AnomalyGroups); }
        }

        #endregion

        // Method:	FormProcessGet
        // Arguments:
        //      schoolId = Id of the school where this record belongs to
        //      loggedInUserId = User Id of the user who is logged in currently
        //      appFormId = Application form Id
        //      appId = Person for whom the details need to be read
        //      useInOnBoard = 1 to also read the inquiry anomalies
        // Returns:
        //      Detail object
        // Description: Read the relationships and, if requested, the anomalies of the form

        public static FormProcess FormProcessGet(int schoolId, int loggedInUserId, int appFormId, int appId,
            int useInOnBoard)
        {
            FormProcess formProcess = new FormProcess {AppFormId = appFormId, AppId = appId};

            // Read list of form details
            List<CandidateRelationships> relations =
                CandidateRelationships.CandidateRelationshipsGet(schoolId, loggedInUserId, appFormId: appFormId,
                    appId: appId);

            // The lists passed here are this instance's own, constructed empty.
            CandidateRelationships.ParseRelationships(relations, formProcess.Applicant, formProcess.NewUsers,
                formProcess.DupUsers);

            // For any value other than 1, AnomalyGroups stays the empty list from the constructor,
            // so AnomalyXml yields just the root element.
            if (useInOnBoard == 1)
            {
                formProcess.AnomalyGroups = ProcessAnomaly.ProcessInquiryAnomalyGet(schoolId, loggedInUserId,
                    appId: appId);
            }

            return formProcess;
        }

        // Method:	UpdateObject
        // Arguments:
        //      loggedInUserId = User Id of the user who is logged in currently
        // Returns:
        //      applicant id of the saved record, -1 if there is no applicant
        // Description: Save the current  record
        protected override int UpdateObject(int loggedInUserId)
        {
            // Returns before any logging or saving when there is no applicant.
            if (Applicant.Count == 0)
                return -1;

            cLogger.LogBLAction(school_id.Value, loggedInUserId, "FormProcess.UpdateObject",
                clEnum.cEnum.ActionType.Update);

            // A ProcessCenterType other than NeedsChecklist or Inquiry saves nothing yet still
            // returns AppId.
            switch (ProcessCenterType)
            {
                case (int) clEnum.cEnum.eProcessCenterType.NeedsChecklist:
                    ((IDbDataProviderForAdmNeedsChecklist) DbProviderFactory.GetDbProvider(school_id.Value))
                        .NeedsChecklistSave(this);
                    break;
                case (int) clEnum.cEnum.eProcessCenterType.Inquiry:
                    ((IDbDataProviderForAdmissions) DbProviderFactory.GetDbProvider(school_id.Value))
                        .InquiryProcessSave(this);
                    break;
            }
            return AppId;
        }

        /// <summary>
        /// Uses the same selection and bit-flag rules as the ApplicationProcess version. Values are
        /// passed as objects, so XAttribute formats the numbers itself, and a non-empty RelUserName
        /// adds a user_name attribute.
        /// </summary>
        private static string GenerateRelXML(List<CandidateRelationships> relationships)
        {
            XElement xRoot = new XElement("rel");

            foreach (CandidateRelationships relMapObj in relationships)
            {
                if (relMapObj.Selected == 1f || relMapObj.Attribute.Contains("REL_"))
                {
                    XElement xParent = new XElement("i");
                    xParent.SetAttributeValue("rel_ind", relMapObj.RelInd);
                    // Relationship ID is NULL only if NA option is selected
                    if (relMapObj.RelId != null)
                        xParent.SetAttributeValue("rel_id", relMapObj.RelId.Value);
                    if (relMapObj.Ordinal != null)
                        xParent.SetAttributeValue("ordinal", relMapObj.Ordinal.Value);
                    if (relMapObj.RelUserId != null)
                        xParent.SetAttributeValue("user_id", relMapObj.RelUserId.Value);
                    if (!string.IsNullOrEmpty(relMapObj.RelUserName))
                        xParent.SetAttributeValue("user_name", relMapObj.RelUserName);
                    xParent.SetAttributeValue("attribute", relMapObj.Attribute);

                    // Example: Changed = 3 gives 3 & 1 = 1 and 3 & 2 = 2, adding user and phone; 3
                    // & 4 = 0 leaves out address.
                    if (relMapObj.Changed > 0)
                    {
                        // Person details have changed
                        if ((Convert.ToUInt32(relMapObj.Changed) & ChangedUser) == ChangedUser)
                        {
                            XElement rel = new XElement("user");
                            if (relMapObj.RelUserId != null)
                                rel.SetAttributeValue("user_id", relMapObj.RelUserId.Value);
                            rel.SetAttributeValue("firstname", relMapObj.Firstname);
                            rel.SetAttributeValue("lastname", relMapObj.Lastname);
                            rel.SetAttributeValue("email", relMapObj.ContactInfo.EMail);

                            xParent.Add(rel);
                        }

                        // User's Home phone number changed
                        if ((Convert.ToUInt32(relMapObj.Changed) & ChangedPhone) == ChangedPhone)
                        {
                            XElement rel = new XElement("phone");
                            if (relMapObj.ContactInfo.HPhoneId > 0 && relMapObj.ContactInfo.HPhoneId != null)
                                rel.SetAttributeValue("hphone_id", relMapObj.ContactInfo.HPhoneId.Value);
                            rel.SetAttributeValue("home_phone", relMapObj.ContactInfo.HomePhone);

                            xParent.Add(rel);
                        }

                        // User's address changed
                        if ((Convert.ToUInt32(relMapObj.Changed) & ChangedAddress) == ChangedAddress)
                        {
                            XElement rel = new XElement("address");
                            if (relMapObj.ContactInfo.AddressId > 0 && relMapObj.ContactInfo.AddressId != null)
                                rel.SetAttributeValue("address_id", relMapObj.ContactInfo.AddressId.Value);
                            rel.SetAttributeValue("addressline1", relMapObj.ContactInfo.AddressLine1);
                            rel.SetAttributeValue("addressline2", relMapObj.ContactInfo.AddressLine2);
                            rel.SetAttributeValue("addressline3", relMapObj.ContactInfo.AddressLine3);
                            rel.SetAttributeValue("city", relMapObj.ContactInfo.City);
                            rel.SetAttributeValue("state", relMapObj.ContactInfo.State);
                            rel.SetAttributeValue("province", relMapObj.ContactInfo.Province);
                            rel.SetAttributeValue("zip", relMapObj.ContactInfo.Zip);
                            rel.SetAttributeValue("country", relMapObj.ContactInfo.Country);
                            rel.SetAttributeValue("region", relMapObj.ContactInfo.Region);

                            xParent.Add(rel);
                        }
                    }

                    xRoot.Add(xParent);
                }
            }
            return xRoot.ToString();
        }

        /// <summary>
        /// Returns an empty anomaly root when groups is null or empty. Each group's Selected is
        /// copied onto its anomalies before flattening, so the selection test uses the group's
        /// choice, and the caller's anomaly objects are changed in place.
        /// </summary>
        private static string GenerateAnomalyXML(List<ProcessAnomalyGroup> groups)
        {
            XElement xRoot = new XElement("anomaly");

            if (groups != null && groups.Count > 0)
            {
                XElement xParent;

                List<ProcessAnomaly> anomalies = new List<ProcessAnomaly>();
                groups.ForEach(g =>
                {
                    g.Anomalies.ForEach(a => { a.Selected = g.Selected; });
                    anomalies.AddRange(g.Anomalies);
                });
                foreach (ProcessAnomaly anom in anomalies)
                {
                    var sectn = string.Empty;
                    bool addC = true;

                    // Send details if it is selected/unselected;
                    if (anom.AnomInd == 0 || anom.Selected == 1)
                    {
                        switch (anom.AnomalyType)
                        {
                            case (int) clEnum.nProcessAnomaly.ProcessAnomaly.AnomalyType.Tests:
                                sectn = "tests";
                                break;
                            case (int) clEnum.nProcessAnomaly.ProcessAnomaly.AnomalyType.Contact:
                            case (int) clEnum.nProcessAnomaly.ProcessAnomaly.AnomalyType.Employment:
                                sectn = "connections";
                                break;
                            case (int) clEnum.nProcessAnomaly.ProcessAnomaly.AnomalyType.SchoolName:
                            case (int) clEnum.nProcessAnomaly.ProcessAnomaly.AnomalyType.SchoolAddress:
                                sectn = "schools";
                                break;
                            case ((int) clEnum.nProcessAnomaly.ProcessAnomaly.AnomalyType.HouseholdPersons):
                                sectn = "prospect";
                                break;
                        }
                    }

                    // For additional fields that are added in the Inquiry Profile,
                    // send details only if
                    // 1. It is a fresh update
                    // 2. High school Geocode
                    if (sectn == string.Empty && Enumerable.Range(6, 11).Contains(anom.AnomalyType))
                        if (anom.Changed == 1 || anom.AnomInd == 0)
                        {
                            sectn = "prospect";
                            // With addC false the element also omits app_id, along with label and
                            // group_id.
                            addC = false;
                        }

                    // Entries still without a section are dropped, such as unselected ones outside
                    // 6–16, or ones in that range with Changed not 1 and AnomInd not 0.
                    if (sectn != string.Empty)
                    {
                        xParent = new XElement(sectn);
                        xParent.SetAttributeValue("anomaly_type", anom.AnomalyType);
                        xParent.SetAttributeValue("anom_ind", anom.AnomInd);
                        xParent.SetAttributeValue("app_data", anom.AppData);

                        // For fields that are not empty-able, label and group id are not required for parsing
                        if (addC)
                        {
                            xParent.SetAttributeValue("label", anom.Label);
                            xParent.SetAttributeValue("group_id", anom.GroupId);
                            if (anom.AppId != null)
                                xParent.SetAttributeValue("app_id", anom.AppId.Value);
                        }
                        xRoot.Add(xParent);
                    }
                }
            }

            return xRoot.ToString();
        }
    }
}
