/*
 * Represents one person related to an admissions candidate, as returned row by row by the school's
 * data provider, and sorts these rows into the groups a form process needs. Every loader fills a
 * list from the provider and passes it to FillRelationships, which parses each row's rel_XML and
 * role_XML strings into UserRels and RoleRels. ParseRelationships then splits a loaded list by
 * RelId, RelInd, Attribute and RowNumber into applicant, prefill, new and duplicate groups, on a
 * FormProcess or on caller-supplied lists. PreserveDBFieldsXml turns the PreserveDBFields names
 * into a small XML element.
 */
using sellaRel.nTools;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using Microsoft.VisualBasic;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using nBusObjInterfaces = quateBex.nBusObjInterfaces.nAdmissions;
using nProcessInterfaces = quateBex.nBusObjInterfaces.nAdmissions.Process;
using quateBex.nBusObjInterfaces.nAdmissions.Process;
using quateBex.nBusObjInterfaces;
using System.Data.SqlClient;
using System.Data;
using System.Globalization;

namespace sellaRel.nAdmissions.Process
{
    /// <summary>
    /// Lets the DataContract serializer handle the ContactInfo object held behind the IContactInfo
    /// interface.
    /// </summary>
    [KnownType(typeof(ContactInfo))]
    [DataContract]
    public class CandidateRelationships : BaseObj, nProcessInterfaces.ICandidateRelationship
    {
        #region Properties
        //Overall info for this relationship
        [DALColumn("rel_ind")]
        [DataMember]
        public int RelInd { get; set; }

        [DataMember]
        [DALColumn("rel_id")]
        public int? RelId { get; set; }

        [DataMember]
        [DALColumn("relationship")]
        public string Relationship { get; set; }

        [DataMember]
        public int? Ordinal { get; set; }

        [DataMember]
        public string Firstname { get; set; }
        [DataMember]
        public string Lastname { get; set; }
        [DataMember]
        public string Nickname { get; set; }

        [DALColumn("grad_year")]
        [DataMember]
        public string GradYear { get; set; }

        [DALColumn("user_id")]
        [DataMember]
        public int? RelUserId { get; set; }

        [DataMember]
        public string RelUserName { get; set; }

        [DALColumn("user_create_date")]
        [DataMember]
        public DateTime? UserDateCreated { get; set; }


        [DataMember]
        [DALColumn("entering_grade")]
        public string EnteringGrade { get; set; }

        [DataMember]
        [DALColumn("entering_year")]
        public string EnteringYear { get; set; }

        [DataMember]
        public string Fullname { get; set; }

        /// <summary>
        /// ParseRelationships attaches each RelInd 4 row to the RelInd 3 or 5 row with the same
        /// RowNumber; two null RowNumbers count as equal in that comparison.
        /// </summary>
        [DataMember]
        public int? RowNumber { get; set; }

        [DALColumn("selected_ind")]
        [DataMember]
        public int? Selected { get; set; }

        [DataMember]
        [DALColumn("changed_ind")]
        public int Changed { get; set; }

        [DataMember]
        public string Attribute { get; set; }

        [DataMember]
        [DALColumn("app_form")]
        public string AppForm { get; set; }

        /// <summary>
        /// Raw XML from the query, kept out of JSON; FillRelationships parses the user_rel
        /// attributes of its USER elements into UserRels.
        /// </summary>
        [DALColumn("rel_XML")]
        [JsonIgnore]
        public string RelXML { get; set; }

        [DataMember]
        public List<string> UserRels { get; set; }

        /// <summary>
        /// Raw XML as with RelXML; its role_name attributes become RoleRels.
        /// </summary>
        [JsonIgnore]
        [DALColumn("role_XML")]
        public string RoleXML { get; set; }

        [DataMember]
        public List<string> RoleRels { get; set; }

        [DataMember]
        [DALSubInfo(typeof(ContactInfo))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
        public nProcessInterfaces.IContactInfo ContactInfo { get; set; }

        [DataMember]
        public List<string> PreserveDBFields { get; set; }

        /// <summary>
        /// Builds one f element per name, with the name in attribute n, under a preserve root. For
        /// ["a","b"] it gives &lt;preserve&gt;&lt;f n="a" /&gt;&lt;f n="b" /&gt;&lt;/preserve&gt;;
        /// a null or empty list gives null, not an empty element.
        /// </summary>
        [JsonIgnore]
        public XElement PreserveDBFieldsXml
        {
            get
            {
                XElement preserveTablesXml = null;

                if (PreserveDBFields != null && PreserveDBFields.Count > 0)
                {
                    preserveTablesXml = new XElement("preserve");
                    foreach (var preserveField in PreserveDBFields)
                    {
                        XElement preserveTable = new XElement("f");
                        preserveTable.SetAttributeValue("n", preserveField);

                        preserveTablesXml.Add(preserveTable);
                    }
                }
                return preserveTablesXml;
            }

        }
        #endregion

        #region Constructor
        public CandidateRelationships()
        {
            this._useFieldsToNull = true;
        }
        #endregion

        #region Public Methods
        public static List<CandidateRelationships> CandidateRelationshipsGet(int schoolId
            , int loggedInUserId
            , int? appId
            , int? prospectInstanceId)
        {
            var dbCandidateRelationships = (IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId);
            var candrelationships = dbCandidateRelationships.CandidateRelationshipsGet(appId, prospectInstanceId
                    , loggedInUserId).FillList<CandidateRelationships>();

            // Each row's RelXML and RoleXML are turned into lists before the rows are returned.
            FillRelationships(candrelationships);

            return candrelationships;
        }

        public static List<CandidateRelationships> ChecklistCandidateRelationshipsGet(int schoolId
            , int loggedInUserId
            , int prospectInstanceId)
        {
            // This loader uses the checklist provider interface; the cast throws
            // InvalidCastException if the school's provider does not implement it.
            var dbCandidateRelationships = (IDbDataProviderForAdmNeedsChecklist)DbProviderFactory.GetDbProvider(schoolId);
            var candrelationships = dbCandidateRelationships.ChecklistCandidateGet(prospectInstanceId
                , loggedInUserId).FillList<CandidateRelationships>();

            FillRelationships(candrelationships);

            return candrelationships;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Two passes over the list: first RelXML into UserRels, then RoleXML into RoleRels. A row
        /// with null or empty XML is skipped, so its list is not created here.
        /// </summary>
        private static void FillRelationships(List<CandidateRelationships> relationships)
        {
            foreach (var relationship in relationships)
            {
                if (!string.IsNullOrEmpty(relationship.RelXML))
                {
                    relationship.FillRelXML(relationship.RelXML);
                }
            }

            foreach (var roleRelationship in relationships)
            {
                if (!string.IsNullOrEmpty(roleRelationship.RoleXML))
                {
                    roleRelationship.FillRoleXML(roleRelationship.RoleXML);
                }
            }
        }

        private void FillRelXML(string relXML)
        {
            // XmlNodeType.Element makes the reader treat the string as an element fragment, so
            // several top-level USER elements can follow one another.
            using (XmlTextReader reader = new XmlTextReader(relXML, XmlNodeType.Element, null))
            {
                // With no resolver, DTDs and external entities referenced in the string are not
                // fetched.
                reader.XmlResolver = null;
                // An existing list is kept and appended to rather than replaced.
                if (UserRels == null)
                {
                    UserRels = new List<string>();
                }
                while (reader.Read())
                {
                    // Only start or empty USER elements with attributes count; end tags fail the
                    // NodeType test. For <USER user_rel="Parent"/><USER/> the list gains one
                    // entry, Parent, because the second element has no attributes.
                    if (reader.Name == "USER" && reader.NodeType == XmlNodeType.Element && reader.AttributeCount > 0)
                    {
                        var userrel = reader.GetAttribute("user_rel");
                        if (userrel != null)
                        {
                            UserRels.Add(userrel.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same reading loop as FillRelXML, but takes each USER element's role_name attribute into
        /// RoleRels.
        /// </summary>
        private void FillRoleXML(string roleXML)
        {
            using (XmlTextReader reader = new XmlTextReader(roleXML, XmlNodeType.Element, null))
            {
                reader.XmlResolver = null;
                if (RoleRels == null)
                {
                    RoleRels = new List<string>();
                }
                while (reader.Read())
                {
                    if (reader.Name == "USER" && reader.NodeType == XmlNodeType.Element && reader.AttributeCount > 0)
                    {
                        var rolename = reader.GetAttribute("role_name");
                        if (rolename != null)
                        {
                            RoleRels.Add(rolename.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The FormProcess lists must already exist, since AddRange is called on them. Applicants
        /// are rows with RelId 0, those with Attribute A added before those with ADUP; the other
        /// groups take rows whose RelId is not 0, which includes a null RelId.
        /// </summary>
        public static void ParseRelationships(List<CandidateRelationships> relationships, FormProcess form)
        {
            form.Applicant.AddRange(relationships.Where(r => r.RelId == 0 && r.RelId != null && r.Attribute == "A"));
            form.Applicant.AddRange(relationships.Where(r => r.RelId == 0 && r.RelId != null && r.Attribute == "ADUP"));

            form.PrefillUsers.AddRange(relationships.Where(r => r.RelId != 0 && r.RelInd == 1 && r.Attribute != "REL")); //Any form users that should be prefilled
            form.NewUsers.AddRange(relationships.Where(r => r.RelId != 0 && r.RelInd == 2)); //New Users

            // Each RelInd 3 row heads its own group, followed by every RelInd 4 row with the same
            // RowNumber, whatever that row's RelId. For example a RelInd 3 row with RowNumber 2
            // and two RelInd 4 rows with RowNumber 2 add one three-item group to DupUsers.
            foreach (var newUsersChange in relationships.Where(r => r.RelId != 0 && r.RelInd == 3))
            {
                var dupUsers = new List<CandidateRelationships>() { newUsersChange };
                dupUsers.AddRange(relationships.Where(r => r.RelInd == 4 && r.RowNumber == newUsersChange.RowNumber));
                form.DupUsers.Add(dupUsers);
            }

            // Same grouping for RelInd 5 rows, collected into PrefillDupUsers; a RelInd 4 row can
            // land in more than one group when RowNumbers repeat.
            foreach (var prefillUsersChange in relationships.Where(r => r.RelId != 0 && r.RelInd == 5))
            {
                var dupUsers = new List<CandidateRelationships>() { prefillUsersChange };
                dupUsers.AddRange(relationships.Where(r => r.RelInd == 4 && r.RowNumber == prefillUsersChange.RowNumber));
                form.PrefillDupUsers.Add(dupUsers);
            }
        }
        #endregion

        // Members that only CandidateRelationships.2.cs had (that copy stays out of the build).
        public static List<CandidateRelationships> CandidateRelationshipsGet(int schoolId, int loggedInUserId, int? userId, int appFormId, int appId)
        {
            // Fills the list from the uncast provider's four-argument CandidateRelationshipsGet
            // with cCBO.FillList, then parses the XML as the other loaders do.
            List<CandidateRelationships> relationships = cCBO.FillList<CandidateRelationships>(DbProviderFactory.GetDbProvider(schoolId).CandidateRelationshipsGet(userId, appFormId, appId, loggedInUserId));

            FillRelationships(relationships);

            return relationships;
        }
        public static List<CandidateRelationships> CandidateRelationshipsGet(int schoolId, int loggedInUserId, int prospectInstanceId)
        {
            // Reads the same ChecklistCandidateGet result as ChecklistCandidateRelationshipsGet,
            // but without the checklist interface cast.
            List<CandidateRelationships> relationships = cCBO.FillList<CandidateRelationships>(DbProviderFactory.GetDbProvider(schoolId).ChecklistCandidateGet(prospectInstanceId, loggedInUserId));

            FillRelationships(relationships);

            return relationships;

        }
        /// <summary>
        /// Groups into caller-supplied lists: applicants and RelInd 2 and 3 rows are handled as in
        /// the FormProcess version, but RelInd 1 and 5 rows are not collected and no prefill groups
        /// are built.
        /// </summary>
        public static void ParseRelationships(List<CandidateRelationships> relationships, List<CandidateRelationships> applicant, List<CandidateRelationships> newUsers, List<List<CandidateRelationships>> dupUsers)
        {
            applicant.AddRange(relationships.Where(r => r.RelId == 0 && r.Attribute == "A"));
            applicant.AddRange(relationships.Where(r => r.RelId == 0 && r.Attribute == "ADUP"));
            newUsers.AddRange(relationships.Where(r => (r.RelId != 0)
                                                       && r.RelInd == 2));
            foreach (CandidateRelationships duplicate in relationships.Where(r => (r.RelId != 0) && r.RelInd == 3))
            {
                List<CandidateRelationships> addUser = new List<CandidateRelationships>{duplicate};
                addUser.AddRange(relationships.Where(r => r.RelInd == 4 && r.RowNumber == duplicate.RowNumber));
                dupUsers.Add(addUser);
            }
        }
    }
}
