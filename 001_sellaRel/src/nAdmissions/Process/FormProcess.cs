/*
 * Loads an admissions application's candidate relationships and, when asked, its data-conflict
 * anomalies into a FormProcess, then turns the user's choices back into XML and saves them. The
 * static Get methods fill the relationship lists through CandidateRelationships.ParseRelationships
 * and the anomaly groups through ProcessAnomaly. UpdateObject saves through a data provider or
 * through an ApplicationProcess, chosen by ProcessCenterType. The XML properties rebuild their
 * strings on every read from the current lists. FlattenAnomalyGroups copies each group's Selected
 * flag onto its anomalies, so group choices reach the anomaly XML and the application save only
 * through it, and both of those paths call it themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions.Process;
using quateBex.nDalInterfaces;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Web.Script.Serialization;
using clEnum.nProcessAnomaly;
using Newtonsoft.Json;

namespace sellaRel.nAdmissions.Process
{
    /// <summary>
    /// Data contract with an empty namespace, so its members serialize without a namespace prefix;
    /// the three XML properties carry no DataMember and are computed on demand instead.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "")]
    public class FormProcess : BaseObj, IFormProcess
    {
        /// <summary>
        /// Bit flags tested against CandidateRelationships.Changed in GenerateRelXML; they combine,
        /// so Changed = 5 means the user and the address changed but not the phone.
        /// </summary>
        public const uint ChangedUser = 0x1;
        public const uint ChangedPhone = 0x2;
        public const uint ChangedAddress = 0x4;

        /// <summary>
        /// Starts every list empty, so the flatten and XML methods can add from them without null
        /// checks when the object is built here.
        /// </summary>
        public FormProcess()
        {
            Applicant = new List<CandidateRelationships>();
            PrefillUsers = new List<CandidateRelationships>();
            NewUsers = new List<CandidateRelationships>();
            PrefillDupUsers = new List<List<CandidateRelationships>>();
            DupUsers = new List<List<CandidateRelationships>>();
            AnomalyGroups = new List<ProcessAnomalyGroup>();
        }


        #region Public Properties
        /// <summary>
        /// integer field value
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int AppFormId {
            get;
            set;
        }

        /// <summary>
        /// integer field value
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int AppId { get; set; }

        /// <summary>
        /// integer field value
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int ChecklistId { get; set; }
        /// <summary>
        /// integer field value
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int? AdmOfficerId { get; set; }
        /// <summary>
        /// integer field value
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int ProcessCenterType {
            get;
            set;
        }
        /// <summary>
        /// integer field value
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int? OverrideMask {
            get;
            set;
        }
        /// <summary>
        /// List of applicant relationships
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<CandidateRelationships> Applicant { get; set; }
        /// <summary>
        /// List of prefilled users
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<CandidateRelationships> PrefillUsers { get; set; }
        /// <summary>
        /// List of new users
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<CandidateRelationships> NewUsers {
            get;
            set;
        }
        /// <summary>
        /// Groups of prefilled duplicate users
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<List<CandidateRelationships>> PrefillDupUsers { get; set; }
        /// <summary>
        /// Groups of duplicate users
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<List<CandidateRelationships>> DupUsers {
            get;
            set;
        }
        /// <summary>
        /// List of anomaly groups
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<ProcessAnomalyGroup> AnomalyGroups { get; set; }

        /// <summary>
        /// XML representation of the current Applicant relationship
        /// </summary>
        public string ApplicantXml {
            // Rebuilt on every read from the Applicant list, so it always reflects the latest
            // selections.
            get {
                return GenerateRelXML(Applicant);
            }
        }

        /// <summary>
        /// XML representation of the curret selected prefilled users
        /// </summary>
        public string RelationshipXml {
            // Merges prefilled, new and both kinds of duplicate groups before building the XML, so
            // selections in any list are saved together.
            get {
                return GenerateRelXML(FlattenRelationshipGroups());
            }
        }

        /// <summary>
        /// XML representation of the selected anomalies - to be saved
        /// </summary>
        public string AnomalyXml {
            // Reading this also pushes each group's Selected value down onto its anomalies,
            // through FlattenAnomalyGroups.
            get {
                return GenerateAnomalyXML();
            }
        }
        #endregion

        #region Public Static Functions for building relationships and anomalies
        /// <summary>
        /// Anomalies are loaded only when useInOnBoard is exactly 1; any other value returns
        /// relationships alone, with AnomalyGroups left as the constructor's empty list.
        /// </summary>
        public static FormProcess InquiryFormProcessGet(int schoolId, int loggedInUserId, int appId, int useInOnBoard)
        {
            bool processAnomalies = useInOnBoard == 1;

            return FormProcessGet(schoolId, loggedInUserId, appId, processAnomalies);
        }

        /// <summary>
        /// Get application processing details, anomalies and related users
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="appId"></param>
        /// <returns></returns>
        public static FormProcess AppFormProcessGet(int schoolId, int loggedInUserId, int appId)
        {
            // Applications always load their anomaly groups, unlike inquiries.
            return FormProcessGet(schoolId, loggedInUserId, appId, true);
        }
        #endregion

        #region Private static functions

        /// <summary>
        /// Get the given application's relationships and anomalies
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="appId"></param>
        /// <param name="processAnomalies"></param>
        /// <returns></returns>
        private static FormProcess FormProcessGet(int schoolId, int loggedInUserId, int appId, bool processAnomalies)
        {
            // AppId is set first because the result is later saved against it and UpdateObject
            // returns it.
            var retVal = new FormProcess() { AppId = appId };
            var relationships = CandidateRelationships.CandidateRelationshipsGet(schoolId, loggedInUserId, appId, null);
            // parse the relationships and put them into user arrays.
            CandidateRelationships.ParseRelationships(relationships, retVal);

            // The empty AnomalyGroups from the constructor stays when anomalies are skipped, so
            // GenerateAnomalyXML then yields an empty anomaly element.
            if(processAnomalies)
                retVal.AnomalyGroups = ProcessAnomaly.ProcessAnomalyGroupGet(schoolId, loggedInUserId, null, appId);

            return retVal;
        }
        #endregion

        /// <summary>
        /// Returns -1 without saving when the required input is missing; otherwise it saves by
        /// ProcessCenterType and returns AppId, even for a type the switch does not handle.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            // A checklist save needs a positive ChecklistId; for example ChecklistId 0 with
            // NeedsChecklist returns -1.
            if (ProcessCenterType == (int) cEnum.eProcessCenterType.NeedsChecklist
                && ChecklistId <= 0)
                return -1;
            // Every other process type needs at least one applicant relationship before anything
            // is written.
            if (ProcessCenterType != (int) cEnum.eProcessCenterType.NeedsChecklist
                && Applicant.Count == 0)
                return -1;

            switch ((cEnum.eProcessCenterType) ProcessCenterType)
            {
                case cEnum.eProcessCenterType.NeedsChecklist:
                    ((IDbDataProviderForAdmNeedsChecklist)DbProviderFactory.GetDbProvider(school_id.Value)).NeedsChecklistSave(this);
                    break;
                case cEnum.eProcessCenterType.Inquiry:
                    ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(school_id.Value)).InquiryProcessSave(this);
                    break;
                case cEnum.eProcessCenterType.Application:
                    // The application path hands over flattened lists rather than XML, and
                    // flattening here copies group selections onto the individual anomalies first.
                    var applicationProcess = new ApplicationProcess() { school_id = school_id, last_modify_user_id = loggedInUserId, master_user_id = master_user_id,
                                                                        Relationships = FlattenRelationshipGroups(), Anomalies = FlattenAnomalyGroups() };
                    applicationProcess.ProcessCandidateApplication(AppId, loggedInUserId, OverrideMask);   
                    break;
            }
            return AppId;
        }

        /// <summary>
        /// Writes one "i" element per relationship that is selected or whose Attribute contains
        /// "REL_", under a "rel" root; with none, the result is an empty rel element.
        /// </summary>
        public static string GenerateRelXML(List<CandidateRelationships> relationships)
        {
            XElement xRel = new XElement("rel");
            foreach (var rel in relationships)
            {
                // Rows marked with a "REL_" attribute are written even when not selected.
                if ((rel.Selected == 1 && rel.Selected != null) || rel.Attribute.Contains("REL_"))
                {
                    XElement xRel2Save = new XElement("i");
                    xRel2Save.SetAttributeValue("rel_ind", rel.RelInd);
                    // Optional ids and names are written only when present, so the absence of an
                    // attribute in the XML means no value.
                    if (rel.RelId != null)
                        xRel2Save.SetAttributeValue("rel_id", rel.RelId.Value);

                    if(rel.Ordinal != null)
                        xRel2Save.SetAttributeValue("ordinal", rel.Ordinal.Value);

                    if(rel.RelUserId != null)
                        xRel2Save.SetAttributeValue("user_id", rel.RelUserId.Value);
                    
                    if (!string.IsNullOrEmpty(rel.RelUserName))
                        xRel2Save.SetAttributeValue("user_name", rel.RelUserName);

                    xRel2Save.SetAttributeValue("attribute", rel.Attribute);

                    // Any preserved database fields travel as a nested element inside the
                    // relationship entry.
                    var preserveDBFieldsXml = rel.PreserveDBFieldsXml;
                    if (preserveDBFieldsXml != null)
                        xRel2Save.Add(preserveDBFieldsXml);

                    // Each changed area adds its own child element; with Changed = 3 the entry
                    // gets a user and a phone child but no address.
                    if (rel.Changed > 0)
                    {
                        XElement xChange;
                        if ((Convert.ToUInt32(rel.Changed) & ChangedUser) == ChangedUser)
                        {
                            xChange = new XElement("user");
                            if (rel.RelUserId != null)
                                xChange.SetAttributeValue("user_id", rel.RelUserId.Value);
                            xChange.SetAttributeValue("firstname", rel.Firstname);
                            xChange.SetAttributeValue("lastname", rel.Lastname);
                            xChange.SetAttributeValue("email", rel.ContactInfo.EMail);

                            xRel2Save.Add(xChange);
                        }
                        if ((Convert.ToUInt32(rel.Changed) & ChangedPhone) == ChangedPhone)
                        {
                            xChange = new XElement("phone");
                            // The phone id is written only when it is positive, so a 0 or null id
                            // leaves it out of the element.
                            if (rel.ContactInfo.HPhoneId > 0 && rel.ContactInfo.HPhoneId != null)
                                xChange.SetAttributeValue("hphone_id", rel.ContactInfo.HPhoneId.Value);
                            xChange.SetAttributeValue("home_phone", rel.ContactInfo.HomePhone);

                            xRel2Save.Add(xChange);
                        }
                        if ((Convert.ToUInt32(rel.Changed) & ChangedAddress) == ChangedAddress)
                        {
                            xChange = new XElement("address");
                            // Same rule as the phone id: the address id appears only when greater
                            // than zero.
                            if (rel.ContactInfo.AddressId > 0 && rel.ContactInfo.AddressId != null)
                                xChange.SetAttributeValue("address_id", rel.ContactInfo.AddressId.Value);
                            xChange.SetAttributeValue("addressline1", rel.ContactInfo.AddressLine1);
                            xChange.SetAttributeValue("addressline2", rel.ContactInfo.AddressLine2);
                            xChange.SetAttributeValue("addressline3", rel.ContactInfo.AddressLine3);
                            xChange.SetAttributeValue("city", rel.ContactInfo.City);
                            xChange.SetAttributeValue("state", rel.ContactInfo.State);
                            xChange.SetAttributeValue("province", rel.ContactInfo.Province);
                            xChange.SetAttributeValue("zip", rel.ContactInfo.Zip);
                            xChange.SetAttributeValue("country", rel.ContactInfo.Country);
                            xChange.SetAttributeValue("region", rel.ContactInfo.Region);
                            xRel2Save.Add(xChange);
                        }
                    }
                    xRel.Add(xRel2Save);
                }
            }
            // The whole XML tree is returned as its string form, ready to be stored.
            return xRel.ToString();
        }

        /// <summary>
        /// Build an xml string out of ProcessAnomalies that were selected (Selected is 1)
        /// </summary>
        /// <returns></returns>
        private string GenerateAnomalyXML()
        {
            XElement xAnomalies = new XElement("anomaly");
            if (AnomalyGroups != null && AnomalyGroups.Count > 0)
            {
                XElement xAnomaly = null;
                // Flattening here is what makes each anomaly's Selected equal its group's Selected
                // in the check below.
                var anomalies = FlattenAnomalyGroups();
                foreach (var anom in anomalies)
                {
                    var socEl = String.Empty;
                    bool includeGroupId = true;
                    // Anomalies with AnomInd 0 are always eligible; others only when selected.
                    // Types outside the switch leave socEl empty and fall through to the prospect
                    // field check.
                    if (anom.AnomInd == 0 || anom.Selected == 1)
                        switch (anom.AnomalyType)
                        {
                            case (int) ProcessAnomaly.ListType.Test:
                                socEl = "tests";
                                break;
                            case (int) ProcessAnomaly.ListType.Connection:
                            case (int) ProcessAnomaly.ListType.School:
                                socEl = "connections";
                                break;
                            case (int) ProcessAnomaly.ListType.School_History:
                            case (int) ProcessAnomaly.ListType.Ctrc:
                                socEl = "schools";
                                break;
                            case (int) ProcessAnomaly.ListType.ProspectOnly:
                                socEl = "prospect";
                                break;
                        }

                    // Prospect field anomalies that matched no case above are written when changed
                    // or when AnomInd is 0, whatever their Selected value.
                    if (String.IsNullOrEmpty(socEl) && Enumerable.Range(
                            (int) ProcessAnomaly.ListType.Prospect_Email, (int) ProcessAnomaly.ListType.Prospect_State)
                            .Contains(anom.AnomalyType))
                    {
                        if (anom.Changed == 1 || anom.AnomInd == 0)
                        {
                            socEl = "prospect";
                            // Prospect field entries are written without label, group_id and
                            // app_id.
                            includeGroupId = false;
                        }
                    }
                    //must be test, connection, school or prospect
                    if (!String.IsNullOrEmpty(socEl))
                    {
                        // Anomalies still without an element name are dropped from the XML.
                        xAnomaly = new XElement(socEl);
                        xAnomaly.SetAttributeValue("anomaly_type", anom.AnomalyType);
                        xAnomaly.SetAttributeValue("anom_ind", anom.AnomInd);
                        xAnomaly.SetAttributeValue("app_data", anom.AppData);
                        if (includeGroupId)
                        {
                            xAnomaly.SetAttributeValue("label", anom.Label);
                            xAnomaly.SetAttributeValue("group_id", anom.GroupId);

                            if (anom.AppId != null)
                                xAnomaly.SetAttributeValue("app_id", anom.AppId.Value);
                        }
                        xAnomalies.Add(xAnomaly);
                    }
                }
            }
            return xAnomalies.ToString();
        }

        /// <summary>
        /// Grab the prefilled, new users and duplicate users
        /// </summary>
        /// <returns></returns>
        public List<CandidateRelationships> FlattenRelationshipGroups()
        {
            List<CandidateRelationships> relationships = null;
            if (PrefillUsers != null || NewUsers != null || DupUsers != null || PrefillDupUsers != null)
            {
                //we are looking for all selected users
                relationships = new List<CandidateRelationships>();
                if (PrefillUsers != null)
                    relationships.AddRange(PrefillUsers);
                if (NewUsers != null)
                    relationships.AddRange(NewUsers);

                // Each duplicate group is added whole, so every candidate in a group reaches the
                // XML filter, which then keeps only the selected ones.
                if (DupUsers != null && DupUsers.Count > 0)
                    DupUsers.ForEach(g => relationships.AddRange(g));

                if (PrefillDupUsers != null && PrefillDupUsers.Count > 0)
                    PrefillDupUsers.ForEach(g => relationships.AddRange(g));
            }
            return relationships;
        }

        /// <summary>
        /// Changes the anomalies themselves: each one takes its group's Selected value, overwriting
        /// whatever it held. Returns null when AnomalyGroups is null.
        /// </summary>
        public List<ProcessAnomaly> FlattenAnomalyGroups()
        {
            List<ProcessAnomaly> anomalies = null;
            if (AnomalyGroups != null)
            {
                anomalies = new List<ProcessAnomaly>();
                AnomalyGroups.ForEach(g =>
                {
                    g.Anomalies.ForEach(a => a.Selected = g.Selected);
                    anomalies.AddRange(g.Anomalies);
                });
            }
            return anomalies;
        }

        // Members that only FormProcess.2.cs had (that copy stays out of the build).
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
                CandidateRelationships.CandidateRelationshipsGet(schoolId, loggedInUserId, userId: null, appFormId: appFormId,
                    appId: appId);

            CandidateRelationships.ParseRelationships(relations, formProcess.Applicant, formProcess.NewUsers,
                formProcess.DupUsers);

            if (useInOnBoard == 1)
            {
                formProcess.AnomalyGroups = ProcessAnomaly.ProcessInquiryAnomalyGet(schoolId, loggedInUserId,
                    existingUserId: null, appId: appId);
            }

            return formProcess;
        }
    }//EoC

    /// <summary>
    /// One row of related anomalies sharing a type and group id, chosen or rejected as a unit.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class ProcessAnomalyGroup
    {
        #region Constructors

        public ProcessAnomalyGroup()
        {
            Anomalies = new List<ProcessAnomaly>();
        }

        #endregion
        
        #region Public Properties

        /// <summary>
        /// integer field value
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int AnomInd { get; set; }

        /// <summary>
        /// integer field value
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int AnomalyType { get; set; }

        /// <summary>
        /// string field value
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string Description {get; set;}

        /// <summary>
        /// integer field value
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int GroupId { get; set; }

        /// <summary>
        /// integer field value
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int CanAdd { get; set; }

        /// <summary>
        /// integer field value
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int Selected { get; set; }

        /// <summary>
        /// List of type ProcessAnomaly
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<ProcessAnomaly> Anomalies { get; set; }
        #endregion
        
        #region Public Static Functions
        
        /// <summary>
        /// Groups anomalies by AnomalyType and GroupId in order of first appearance; null or empty
        /// input gives an empty list. For example, anomalies with keys (1,10), (1,10), (2,10) make
        /// two groups, the first holding two anomalies.
        /// </summary>
        public static List<ProcessAnomalyGroup> BuildAnomalyGroups(List<ProcessAnomaly> anomalies)
        {
            var groups = new List<ProcessAnomalyGroup>();
            if (anomalies != null && anomalies.Count > 0)
            {
                var anomalyGroups = anomalies.GroupBy(a => new {a.AnomalyType, a.GroupId});
                foreach (var anomalyGroup in anomalyGroups)
                {
                    var group = new ProcessAnomalyGroup()
                                    {
                                        AnomalyType = anomalyGroup.Key.AnomalyType,
                                        GroupId = anomalyGroup.Key.GroupId
                                        
                                    };
                    group.Anomalies.AddRange(anomalyGroup);
                    // Group-level fields are copied from the first anomaly, so they assume all
                    // members of a group agree on them.
                    group.AnomInd = group.Anomalies[0].AnomInd;
                    group.Description = group.Anomalies[0].Description;
                    group.CanAdd = group.Anomalies[0].CanAdd;
                    group.Selected = group.Anomalies[0].Selected;

                    groups.Add(group);
                }
            }

            return groups;
        }
        #endregion
    }
}
