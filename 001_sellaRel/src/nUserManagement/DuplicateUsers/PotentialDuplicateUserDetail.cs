/*
 * Describes one candidate record in a group of possible duplicate users: contact details, flags
 * for whether the record is selected or changed, relationship and role lists, and the fields to
 * keep from the database. PotentialDuplicateUserDetailGet loads the rows from the duplicate-users
 * provider. It then parses each row's relationship XML into UserRels and its role XML into
 * RoleRels. Text setters pass every value through StringUtility.ScrubText before storing it.
 * PreserveDBFieldsXml turns the PreserveDBFields list back into XML for a caller to send on.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nDalInterfaces;
using Newtonsoft.Json;

namespace sellaRel.nUserManagement.DuplicateUsers
{
    [DataContract]
    public class PotentialDuplicateUserDetail : BaseObj, IPotentialDuplicateUserDetail
    {
        #region private member variables

        private string _name;
        private string _userName;
        private string _email;
        private string _hAddress;
        private string _hPhone;
        private string _wPhone;

        #endregion

        #region data members

        [DataMember]
        [quateBex.DALColumn("existing_user_row")]
        public int ExistingRow { get; set; }

        [DataMember]
        [quateBex.DALColumn("id")]
        public int UserId { get; set; }

        /// <summary>
        /// UserName, Name and Email carry no DALColumn, unlike the other mapped members. Each
        /// setter stores the ScrubText result, so the value read back can differ from the value
        /// assigned.
        /// </summary>
        [DataMember]
        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        public string Name
        {
            get { return _name; }
            set
            {
                _name = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        public string Email
        {
            get { return _email; }
            set
            {
                _email = StringUtility.ScrubText(value);
            }
        }

        /// <summary>
        /// The nullable ids let a record without a home address, home phone or work phone hold null
        /// rather than zero.
        /// </summary>
        [DataMember]
        [quateBex.DALColumn("h_address_id")]
        public int? hAddressId { get; set; }

        [DataMember]
        [quateBex.DALColumn("h_address")]
        public string hAddress
        {
            get { return _hAddress; }
            set
            {
                _hAddress = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [quateBex.DALColumn("h_phone_id")]
        public int? hPhoneId { get; set; }

        [DataMember]
        [quateBex.DALColumn("h_phone_number")]
        public string hPhone
        {
            get { return _hPhone; }
            set
            {
                _hPhone = StringUtility.ScrubText(value);
            }
        }

        [DataMember]
        [quateBex.DALColumn("w_phone_id")]
        public int? wPhoneId { get; set; }

        [DataMember]
        [quateBex.DALColumn("w_phone_number")]
        public string wPhone
        {
            get { return _wPhone; }
            set
            {
                _wPhone = StringUtility.ScrubText(value);
            }
        }

        /// <summary>
        /// Selected is nullable and Changed is not, so Selected can also be unset.
        /// </summary>
        [DataMember]
        [quateBex.DALColumn("selected_ind")]
        public int? Selected { get; set; }

        [DataMember]
        [quateBex.DALColumn("changed_ind")]
        public int Changed { get; set; }

        /// <summary>
        /// JsonIgnore keeps the raw XML out of Json.NET output, which carries the parsed UserRels
        /// list instead. Data-contract serialization still includes the raw XML.
        /// </summary>
        [JsonIgnore]
        [DataMember]
        [quateBex.DALColumn("rel_XML")]
        public string RelXML { get; set; }

        [DataMember]
        public List<string> UserRels { get; set; }


        [JsonIgnore]
        [DataMember]
        [quateBex.DALColumn("role_XML")]
        public string RoleXML { get; set; }

        [DataMember]
        public List<string> RoleRels { get; set; }

        [DataMember]
        [quateBex.DALColumn("app_form")]
        public string AppForm { get; set; }

        [DataMember]
        [quateBex.DALColumn("entering_year")]
        public string EnteringYear { get; set; }

        [DataMember]
        [quateBex.DALColumn("host_id")]
        public string HostId { get; set; }
        #endregion

        #region extended data members
        [DataMember]
        public List<string> PreserveDBFields { get; set; }

        /// <summary>
        /// Example: a PreserveDBFields list of email and h_phone gives &lt;preserve&gt;&lt;f
        /// n="email" /&gt;&lt;f n="h_phone" /&gt;&lt;/preserve&gt; on one unindented line. A null
        /// or empty list gives null, not an empty element.
        /// </summary>
        [JsonIgnore]
        public string PreserveDBFieldsXml
        {
            get
            {
                XElement root = null;
                if (PreserveDBFields != null && PreserveDBFields.Count > 0)
                {
                    root = new XElement("preserve");
                    foreach (string s in PreserveDBFields)
                    {
                        XElement f = new XElement("f");
                        f.SetAttributeValue("n", s);
                        root.Add(f);
                    }
                }

                return root?.ToString(SaveOptions.DisableFormatting);
            }
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// After loading, the XML is parsed in two passes, relationship XML first and role XML
        /// second. Rows whose XML is null or empty keep a null list. Malformed XML makes the reader
        /// throw an XmlException, which ends the whole call.
        /// </summary>
        public static List<PotentialDuplicateUserDetail> PotentialDuplicateUserDetailGet(int schoolId, int loggedInUserId, int userId, int? dupGroup)
        {
            var retval = FillList<PotentialDuplicateUserDetail>(((IDbDataProviderForDuplicateUsers)DbProviderFactory.GetDbProvider(schoolId))
                .PotentialDuplicateUserDetailGet(userId, loggedInUserId, dupGroup));
            foreach (PotentialDuplicateUserDetail pdud in retval)
            {
                if (!string.IsNullOrEmpty(pdud.RelXML))
                {
                    //parse the relationship XML
                    pdud.FillRelXML(pdud.RelXML);
                }
            }

            foreach (PotentialDuplicateUserDetail pdud in retval)
            {
                if (!string.IsNullOrEmpty(pdud.RoleXML))
                {
                    //parse the role XML
                    pdud.FillRoleXML(pdud.RoleXML);
                }
            }

            return retval;
        }
        #endregion

        #region private help methods

        /// <summary>
        /// Reads relXML as an XML fragment, so several top-level elements may sit side by side.
        /// Every element named USER, matched case-sensitively at any depth, that has a user_rel
        /// attribute adds that value; elements without the attribute are skipped. Values are
        /// appended to any existing list rather than replacing it.
        /// </summary>
        void FillRelXML(string relXML)
        {
            if (UserRels == null) UserRels = new List<string>();
            using (XmlTextReader reader = new XmlTextReader(relXML, XmlNodeType.Element, null))
            {
                while (reader.Read())
                {
                    if (reader.Name == "USER" && reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.AttributeCount > 0)
                        {
                            object o = reader.GetAttribute("user_rel");
                            if (o != null) UserRels.Add(o.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like FillRelXML but collects the role_name attribute of each USER element into
        /// RoleRels.
        /// </summary>
        void FillRoleXML(string roleXML)
        {
            if (RoleRels == null) RoleRels = new List<string>();
            using (XmlTextReader reader = new XmlTextReader(roleXML, XmlNodeType.Element, null))
            {
                while (reader.Read())
                {
                    if (reader.Name == "USER" && reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.AttributeCount > 0)
                        {
                            object o = reader.GetAttribute("role_name");
                            if (o != null) RoleRels.Add(o.ToString());
                        }
                    }
                }
            }
        }

        #endregion
    
    }
}
