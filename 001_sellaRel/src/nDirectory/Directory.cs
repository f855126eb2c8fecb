/*
 * Holds one directory's settings together with its lists: the roles that may view it, the facets
 * usable as filters, its access roles and its results. The static methods are thin pass-throughs
 * to the school's cSqlDataProvider, with readers turned into objects by cCBO. Saving goes through
 * DirectorySave, or through the CreateObject and UpdateObject overrides. Each of these flattens
 * the role and facet lists into small XML strings with GetRoleXML and GetFacetXML and hands them
 * to the provider together with the directory itself. Access roles are stored separately through
 * DirectorySecuritySave. The MyContacts methods pair a viewer id with a contact user id.
 */
namespace sellaRel.nDirectory
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;
    using quateBex;
    using nDirectory = quateBex.nBusObjInterfaces.nDirectory;
    using nUserRole = sellaRel.nUserManagement;

	/// <summary>
	/// Directory object
	/// </summary>
	[Serializable]
    [DataContract]
    public class Directory : BaseObj, nDirectory.IDirectory
    {
        #region enums
        public enum ViewType
        {
            List,
            Grid,
            Map
        }

        public enum YearFormats
        {
            None,
            Grade,
            GradYear,
            Department
        }

        public enum fontFaces
        {
            TimesNewRoman,
            Verdana
        }

        public enum fontSizes
        {
            eight,
            nine,
            ten,
            eleven,
            twelve
        }

        public enum GroupByOptions
        {
            None,
            GradYear,
            Grade,
            Department
        }

        public enum NameFormats
        {
            LastFirst,
            LastFirstMiddle,
            LastFirstNick,
            LastFirstMiddleNick,
            FirstLast,
            FirstMiddleLast,
            FirstLastNick,
            FirstMiddleLastNick,
            FirstNickLast,
            UserNameFormat
        }

        public enum DirectoryFormats
        {
            Individual,
            Family
        }
        #endregion

        #region variables / properties
        [DataMember]
        [DALColumn("directory_id")]
        public int DirectoryID { get; set; }
        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder { get; set; }
        [DataMember]
        [DALColumn("directory_name")]
        public string DirectoryName { get; set; }
        [DataMember]
        [DALColumn("directory_view_type")]
        public int DefaultView { get; set; }
        [DataMember]
        [DALColumn("print_mask")]
        public bool AllowPrint { get; set; }
        [DataMember]
        [DALColumn("current_results_print")]
        public bool CurrentPrint { get; set; }
        [DataMember]
        [DALColumn("individual_print")]
        public bool IndividualPrint { get; set; }
        [DataMember]
        [DALColumn("family_print")]
        public bool FamilyPrint { get; set; }
        [DataMember]
        [DALColumn("name_format")]
        public int NameFormat { get; set; }
        [DataMember]
        [DALColumn("show_maiden_name")]
        public bool DisplayMaidenNames { get; set; }
        [DataMember]
        [DALColumn("year_format")]
        public int YearDisplay { get; set; }
        [DataMember]
        [DALColumn("group_by_option")]
        public int GroupBy { get; set; }
        [DataMember]
        [DALColumn("font_selected")]
        public int FontSelected { get; set; }
        [DataMember]
        [DALColumn("font_size")]
        public int FontSize { get; set; }
        [DataMember]
        [DALColumn("display_list")]
        public bool DisplayList { get; set; }
        [DataMember]
        [DALColumn("display_grid")]
        public bool DisplayGrid { get; set; }
        [DataMember]
        [DALColumn("display_map")]
        public bool DisplayMap { get; set; }
        [DataMember]
        [DALColumn("display_initial_results")]
        public bool DefaultResults { get; set; }
        [DataMember]
        [DALColumn("display_deceased")]
        public bool DisplayDeceased { get; set; }
        /// <summary>
        /// Roles, Filters, Access and Results have no DALColumn attribute, so nothing here ties
        /// them to reader columns. DirectoryRolesGet, DirectoryFacetsGet and DirectorySecurityGet
        /// return lists of the matching element types.
        /// </summary>
        [DataMember]
        public List<nUserRole.Role> Roles { get; set; } //all of the roles that can view this roster
        [DataMember]
        public List<Facet> Filters { get; set; } //all of the fields that can be used as filters for this directory
        /// <summary>
        /// Saved apart from the directory row, through DirectorySecuritySave, and only when the
        /// list holds at least one role.
        /// </summary>
        [DataMember]
        public List<nUserRole.Role> Access {get; set;}
        [DataMember]
        public List<DirectoryResults> Results { get; set; } // Results for Directory

        #endregion

        #region static methods

        public static List<Directory> DirectoriesGet(int SchoolID, int loggedInUserId)
        {
            IDataReader dr = cSqlDataProvider.Instance(SchoolID).DirectoriesGet(loggedInUserId);
            return cCBO.FillList<Directory>(dr);
        }

        /// <summary>
        /// Returns a single Directory through cCBO.FillType; the role, facet and access lists are
        /// not part of this call.
        /// </summary>
        public static Directory DirectoryGet(int SchoolID, int directoryID, int loggedInUserId)
        {
            IDataReader dr = cSqlDataProvider.Instance(SchoolID).DirectoryGet(loggedInUserId, directoryID);
            return cCBO.FillType<Directory>(dr);
        }

        /// <summary>
        /// The provider takes the user id before the directory id, as in DirectoryGet;
        /// DirectoryFacetsGet below uses the same order as this call.
        /// </summary>
        public static List<nUserRole.Role> DirectoryRolesGet(int SchoolID, int directoryID, int loggedInUserId)
        {
            IDataReader dr = cSqlDataProvider.Instance(SchoolID).DirectoryRolesGet(loggedInUserId, directoryID);
            return cCBO.FillList<nUserRole.Role>(dr);
        }

        public static List<Facet> DirectoryFacetsGet(int SchoolID, int directoryID, int loggedInUserId)
        {
            IDataReader dr = cSqlDataProvider.Instance(SchoolID).DirectoryFacetsGet(loggedInUserId, directoryID);
            return cCBO.FillList<Facet>(dr);
        }
        #endregion

        #region non-static methods
        /// <summary>
        /// Saves with the roles and filters given as arguments, not the Roles and Filters
        /// properties, and never touches Access. The school and the modifying user come from the
        /// inherited school_id and last_modify_user_id, not from a parameter. Null or empty lists
        /// reach the provider as String.Empty.
        /// </summary>
        public void DirectorySave(List<nUserRole.Role> roles, List<Facet> filters)
        {
            var rolesXML = GetRoleXML(roles);
            var filterXML = GetFacetXML(filters);
            cSqlDataProvider.Instance(school_id.Value).DirectorySave(this, rolesXML, filterXML, last_modify_user_id.Value);
        }

        /// <summary>
        /// The directory row with Roles and Filters is saved first, then Access through
        /// DirectorySecuritySave keyed on DirectoryID. The method returns 0 in every case.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cSqlDataProvider.Instance(school_id.Value).DirectorySave(this, GetRoleXML(Roles), GetFacetXML(Filters), last_modify_user_id.Value);
            // A null or empty Access list makes no security call at all.
            if (Access != null && Access.Count > 0)
            {
                DirectorySecuritySave(school_id.Value, DirectoryID, GetRoleXML(Access), last_modify_user_id.Value);
            }
            return 0;
        }

        /// <summary>
        /// Identical to CreateObject, so a change to one save path needs the same change in the
        /// other.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cSqlDataProvider.Instance(school_id.Value).DirectorySave(this, GetRoleXML(Roles), GetFacetXML(Filters), last_modify_user_id.Value);
            if (Access != null && Access.Count > 0)
            {
                DirectorySecuritySave(school_id.Value, DirectoryID, GetRoleXML(Access), last_modify_user_id.Value);
            }
            return 0;
        }

        public static void DirectoryDelete(int SchoolID, int directoryID, int loggedInUserId)
        {
            cSqlDataProvider.Instance(SchoolID).DirectoryDelete(directoryID, loggedInUserId);
        }

        /// <summary>
        /// directoryXML is forwarded as is; this class neither builds nor checks it.
        /// </summary>
        public static void DirectorySortBulkUpdate(int SchoolID, string directoryXML,int loggedInUserId)
        {
            cSqlDataProvider.Instance(SchoolID).DirectorySortBulkUpdate(directoryXML, loggedInUserId);
        }
        #endregion

        public static List<nUserRole.Role> DirectorySecurityGet(int SchoolID, int directoryID, int loggedInUserId)
        {
            IDataReader dr = cSqlDataProvider.Instance(SchoolID).DirectorySecurityGet(directoryID, loggedInUserId);
            return cCBO.FillList<nUserRole.Role>(dr);
        }

        /// <summary>
        /// CreateObject and UpdateObject pass GetRoleXML(Access) here, that is
        /// &lt;roles&gt;&lt;role role_id="..." /&gt;&lt;/roles&gt;.
        /// </summary>
        public static void DirectorySecuritySave(int SchoolID, int directoryID, string rolesXML, int loggedInUserId)
        {
            cSqlDataProvider.Instance(SchoolID).DirectorySecuritySave(directoryID, rolesXML, loggedInUserId);
        }

        /// <summary>
        /// Returns the provider's integer result unchanged.
        /// </summary>
        public static int MyContactsAdd(int SchoolID, int viewerID, int contactUserID)
        {
            return cSqlDataProvider.Instance(SchoolID).MyContactsAdd(viewerID,contactUserID);
        }

        /// <summary>
        /// Takes the id of the contact entry itself, not the viewer and contact pair; GetContactID
        /// maps that pair to an int.
        /// </summary>
        public static void MyContactsDelete(int SchoolID, int myContactsID)
        {
            cSqlDataProvider.Instance(SchoolID).MyContactsDelete(myContactsID);
        }

        public static int GetContactID(int SchoolID, int viewerID, int contactUserID)
        {
            return cSqlDataProvider.Instance(SchoolID).GetContactID(viewerID, contactUserID);
        }

        #region private and helper methods

        /// <summary>
        /// Writes one role element per role, carrying only role_id, with no XML declaration. For
        /// example, roles 7 and 9 give &lt;roles&gt;&lt;role role_id="7" /&gt;&lt;role role_id="9"
        /// /&gt;&lt;/roles&gt;. A null or empty list returns String.Empty rather than an empty
        /// &lt;roles /&gt; element.
        /// </summary>
        private string GetRoleXML(List<nUserRole.Role> roles)
        {
            string data = String.Empty;
            if (roles != null && roles.Count > 0)
            {
                var result = new StringBuilder();
                var settings = new XmlWriterSettings
                {
                    CheckCharacters = true,
                    CloseOutput = true,
                    OmitXmlDeclaration = true
                };
                using (var writer = XmlWriter.Create(result, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("roles");
                    foreach (var role in roles)
                    {
                        writer.WriteStartElement("role");
                        writer.WriteAttributeString("role_id", Convert.ToString(role.role_id));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }
                data = result.ToString();
            }

            return data;
        }

        /// <summary>
        /// Writes one field element per facet with field_id, sort_order and facet_display_order; no
        /// other Facet property is sent. Example: FieldID 14, SortOrder -1 and DisplayOrder 2 give
        /// &lt;field field_id="14" sort_order="0" facet_display_order="2" /&gt;. A null or empty
        /// list returns String.Empty.
        /// </summary>
        private string GetFacetXML(List<Facet> facets)
        {
            string data = string.Empty;
            if (facets != null && facets.Count > 0)
            {
                var result = new StringBuilder();
                var settings = new XmlWriterSettings
                {
                    CheckCharacters = true,
                    CloseOutput = true,
                    OmitXmlDeclaration = true
                };
                using (var writer = XmlWriter.Create(result, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("fields");
                    foreach (var fac in facets)
                    {
                        writer.WriteStartElement("field");
                        writer.WriteAttributeString("field_id", Convert.ToString(fac.FieldID));
                        // Negative orders are written as "0", so the provider never receives a
                        // negative sort or display order.
                        if (fac.SortOrder >= 0)
                        {
                            writer.WriteAttributeString("sort_order", Convert.ToString(fac.SortOrder));
                        }
                        else
                        {
                            writer.WriteAttributeString("sort_order", "0");
                        }
                        if (fac.DisplayOrder >= 0)
                        {
                            writer.WriteAttributeString("facet_display_order", Convert.ToString(fac.DisplayOrder));
                        }
                        else
                        {
                            writer.WriteAttributeString("facet_display_order", "0");
                        }
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }
                data = result.ToString();
            }
            return data;
        }

        #endregion
    }
}
