/*
 * Represents one row of a candidate's relationship list and loads and sorts such rows. Both
 * CandidateRelationshipsGet overloads fetch rows from the school's database provider and build a
 * list with cCBO.FillList. They then run FillRelationships, which parses each row's RelXML and
 * RoleXML strings into the UserRels and RoleRels lists. ParseRelationships splits a loaded list
 * into applicant rows, new-user rows and groups of duplicate rows, and appends them to lists the
 * caller supplies. ContactInfo is held through the IContactInfo interface but reaches JSON through
 * a private property of the concrete type.
 */
using System;
using Microsoft.VisualBasic;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions.Process;
using quateBex.nBusObjInterfaces;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.Xml;
using System.Linq;
using System.Globalization;

namespace sellaRel.nAdmissions.Process
{
    /// <summary>
    /// KnownType lets data-contract serialization accept a ContactInfo instance where the declared
    /// member type is IContactInfo.
    /// </summary>
    [KnownType(typeof(ContactInfo))]
    public class CandidateRelationships : BaseObj, ICandidateRelationship
    {
        int _RelInd;
        int? _RelId;
        string _Relationship;
        int? _Ordinal;
        string _FirstName;
        string _LastName;
        string _Nickname;
        string _GradYear;
        int? _UserId;
        string _RelUserName;
        DateTime? _DateCreated;
        string _EnteringGrade;
        string _EnteringYear;
        string _Fullname;
        int? _RowNumber;
        int? _Selected;
        int _Changed;
        string _Attribute;
        string _AppForm;
        string _RelXML;
        List<string> _UserRels;
        string _roleXML;
        List<string> _RoleRels;
        IContactInfo _ContactInfo;

        public CandidateRelationships()
        {
            // When deserializing JSON subobjects from forms, we should be working with full datasets.  There is the
            // chance that fields in a datarow may not populate, and in those instances, we want the nulls to propagate
            // to the SP, so to overwrite existing data.  
            _useFieldsToNull = true;
        }

        [DALColumn("rel_ind")]
        [DataMember]
        public int RelInd
        {
            get { return _RelInd; }
            set { _RelInd = value; }
        }

        [DALColumn("rel_id")]
        [DataMember]
        public int? RelId
        {
            get { return _RelId; }
            set { _RelId = value; }
        }

        [DALColumn("relationship")]
        [DataMember]
        public string Relationship
        {
            get { return _Relationship; }
            set { _Relationship = value; }
        }

        [DataMember]
        public int? Ordinal
        {
            get { return _Ordinal; }
            set { _Ordinal = value; }
        }

        [DataMember]
        public string Firstname
        {
            get { return _FirstName; }
            set { _FirstName = value; }
        }

        [DataMember]
        public string Lastname
        {
            get { return _LastName; }
            set { _LastName = value; }
        }

        [DataMember]
        public string Nickname
        {
            get { return _Nickname; }
            set { _Nickname = value; }
        }

        [DataMember]
        [DALColumn("grad_year")]
        public string GradYear
        {
            get { return _GradYear; }
            set { _GradYear = value; }
        }

        /// <summary>
        /// The property RelUserId is backed by _UserId and tagged user_id, so the property, field
        /// and column names differ.
        /// </summary>
        [DALColumn("user_id")]
        [DataMember]
        public int? RelUserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        [DataMember]
        public string RelUserName
        {
            get { return _RelUserName; }
            set { _RelUserName = value; }
        }

        [DALColumn("user_create_date")]
        [DataMember]
        public DateTime? UserDateCreated
        {
            get { return _DateCreated; }
            set { _DateCreated = value; }
        }

        [DataMember]
        [DALColumn("entering_grade")]
        public string EnteringGrade
        {
            get { return _EnteringGrade; }
            set { _EnteringGrade = value; }
        }

        [DALColumn("entering_year")]
        [DataMember]
        public string EnteringYear
        {
            get { return _EnteringYear; }
            set { _EnteringYear = value; }
        }

        [DataMember]
        public string Fullname
        {
            get { return _Fullname; }
            set { _Fullname = value; }
        }

        [DataMember]
        public int? RowNumber
        {
            get { return _RowNumber; }
            set { _RowNumber = value; }
        }

        [DALColumn("selected_ind")]
        [DataMember]
        public int? Selected
        {
            get { return _Selected; }
            set { _Selected = value; }
        }

        [DataMember]
        [DALColumn("changed_ind")]
        public int Changed
        {
            get { return _Changed; }
            set { _Changed = value; }
        }

        [DataMember]
        public string Attribute
        {
            get { return _Attribute; }
            set { _Attribute = value; }
        }

        [DataMember]
        [DALColumn("app_form")]
        public string AppForm
        {
            get { return _AppForm; }
            set { _AppForm = value; }
        }

        /// <summary>
        /// JsonIgnore keeps the raw XML out of JSON. Its parsed form is UserRels, which
        /// FillRelationships fills after loading.
        /// </summary>
        [DALColumn("rel_XML")]
        [DataMember]
        [JsonIgnore]
        public string RelXML
        {
            get { return _RelXML; }
            set { _RelXML = value; }
        }

        /// <summary>
        /// UserRels has no attributes and is filled only by FillRelXML. It stays null for rows
        /// whose RelXML is null or empty.
        /// </summary>
        public List<string> UserRels
        {
            get { return _UserRels; }
            set { _UserRels = value; }
        }
        
        [DataMember]
        [DALColumn("role_XML")]
        [JsonIgnore]
        public string RoleXML
        {
            get { return _roleXML; }
            set { _roleXML = value; }
        }

        public List<string> RoleRels
        {
            get { return _RoleRels; }
            set { _RoleRels = value; }
        }

        /// <summary>
        /// JsonIgnore hides this interface-typed property from Newtonsoft.Json. The private
        /// ContactInfoJson below carries the same object under the JSON name ContactInfo.
        /// </summary>
        [DataMember]
        [DALSubInfo(typeof(ContactInfo))]
        [JsonIgnore]
        public IContactInfo ContactInfo
        {
            get { return _ContactInfo; }
            set { _ContactInfo = value; }
        }

        /// <summary>
        /// The getter's as-cast yields null for any IContactInfo that is not a ContactInfo, so such
        /// a value is not written out as an object. The setter lets JSON input deserialize into the
        /// concrete type.
        /// </summary>
        [JsonProperty("ContactInfo")]
        private ContactInfo ContactInfoJson
        {
            get { return _ContactInfo as ContactInfo; }
            set { _ContactInfo = value; }
        }

        public static List<CandidateRelationships> CandidateRelationshipsGet(int schoolId, int loggedInUserId, int? userId, int appFormId, int appId)
        {
            List<CandidateRelationships> relationships = cCBO.FillList<CandidateRelationships>(DbProviderFactory.GetDbProvider(schoolId).CandidateRelationshipsGet(userId, appFormId, appId, loggedInUserId));

            FillRelationships(relationships);

            return relationships;
        }

        /// <summary>
        /// Works like the overload above, but reads its rows from ChecklistCandidateGet for one
        /// prospect instance.
        /// </summary>
        public static List<CandidateRelationships> CandidateRelationshipsGet(int schoolId, int loggedInUserId, int prospectInstanceId)
        {
            List<CandidateRelationships> relationships = cCBO.FillList<CandidateRelationships>(DbProviderFactory.GetDbProvider(schoolId).ChecklistCandidateGet(prospectInstanceId, loggedInUserId));

            FillRelationships(relationships);

            return relationships;

        }

        private static void FillRelationships(List<CandidateRelationships> relationships)
        {
            // Parses the USER nodes of the RelXML column, and likewise of the RoleXML column,
            // into lists on each relationship row.
            foreach (CandidateRelationships rel in relationships)
            {
                if (!String.IsNullOrEmpty(rel.RelXML))
                {
                    rel.FillRelXML(rel.RelXML);
                }
            }

            // This pass is independent of the first. A row may have RelXML, RoleXML, both or
            // neither, and each list stays null where its string is null or empty.
            foreach (CandidateRelationships rel in relationships)
            {
                if (!String.IsNullOrEmpty(rel.RoleXML))
                {
                    rel.FillRoleXML(rel.RoleXML);
                }
            }
        }

        private void FillRelXML(string relXML)
        {
            // Fragment mode with XmlNodeType.Element lets the string hold several top-level USER
            // elements with no single root. Malformed XML makes Read throw XmlException, which
            // propagates out of both Get methods.
            XmlTextReader xmlReader = new XmlTextReader(relXML, XmlNodeType.Element, null);
            // A null resolver stops the reader from fetching external resources, such as a DTD,
            // named in the string.
            xmlReader.XmlResolver = null;

            // The list is created only if missing and then appended to, so parsing the same row
            // twice would add each value again.
            if (UserRels == null)
            {
                UserRels = new List<string>();
            }

            while (xmlReader.Read())
            {
                // Only start tags named USER that have at least one attribute are read; end tags
                // and other elements are skipped. Example: <USER user_rel="X"/><USER
                // role_name="Y"/> adds only "X" here.
                if (xmlReader.Name == "USER" && xmlReader.NodeType == XmlNodeType.Element && xmlReader.AttributeCount > 0)
                {
                    string attribute = xmlReader.GetAttribute("user_rel");

                    // GetAttribute returns null when user_rel is absent, so a USER element without
                    // it adds nothing.
                    if (attribute != null) UserRels.Add(attribute.ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        private void FillRoleXML(string roleXML)
        {
            XmlTextReader xmlReader = new XmlTextReader(roleXML, XmlNodeType.Element, null);
            xmlReader.XmlResolver = null;

            if (RoleRels == null)
            {
                RoleRels = new List<string>();
            }

            while (xmlReader.Read())
            {
                if (xmlReader.Name == "USER" && xmlReader.NodeType == XmlNodeType.Element && xmlReader.AttributeCount > 0)
                {
                    // This is the same scan as FillRelXML, but it reads role_name into RoleRels.
                    string attribute = xmlReader.GetAttribute("role_name");

                    if (attribute != null) RoleRels.Add(attribute.ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>
        /// Appends to the caller's lists without clearing them. Comparisons on int? are lifted: a
        /// row whose RelId is null fails RelId == 0 but passes RelId != 0, so it can land in
        /// newUsers or head a duplicate group. Rows that match no rule go into no list.
        /// </summary>
        public static void ParseRelationships(List<CandidateRelationships> relationships, List<CandidateRelationships> applicant, List<CandidateRelationships> newUsers, List<List<CandidateRelationships>> dupUsers)
        {
            // All "A" rows come before all "ADUP" rows in applicant, whatever their order in the
            // input.
            applicant.AddRange(relationships.Where(r => r.RelId == 0 && r.Attribute == "A"));
            applicant.AddRange(relationships.Where(r => r.RelId == 0 && r.Attribute == "ADUP"));
            newUsers.AddRange(relationships.Where(r => (r.RelId != 0)
                                                       && r.RelInd == 2));
            // Each RelInd 3 row heads its own group, followed by every RelInd 4 row with the same
            // RowNumber, whatever that row's RelId. Example: rows (RelInd 3, RelId 5, RowNumber
            // 1), (RelInd 4, RowNumber 1) and (RelInd 4, RowNumber 2) give one group made of the
            // first two rows. A RelInd 4 row joins every group whose head shares its RowNumber,
            // and null RowNumbers match each other.
            foreach (CandidateRelationships duplicate in relationships.Where(r => (r.RelId != 0) && r.RelInd == 3))
            {
                List<CandidateRelationships> addUser = new List<CandidateRelationships>{duplicate};
                addUser.AddRange(relationships.Where(r => r.RelInd == 4 && r.RowNumber == duplicate.RowNumber));
                dupUsers.Add(addUser);
            }
        }
    }
}
