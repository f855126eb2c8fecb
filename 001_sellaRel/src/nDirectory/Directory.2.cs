#region Using directives.

using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Data;
using System.Text;
using System.IO;
using sellaRel.nUserManagement;
using System;
using quateBex;
using quateBex.nBusObjInterfaces.nDirectory;

#endregion

namespace sellaRel.nDirectory
{
	/// <summary>
	/// Directory
	/// </summary>
	public class Directory : BaseObj, IDirectory
	{
		#region Enums

		// NOTE: DO NOT CHANGE THE ORDER!
		// If you change the order, you MUST also change the store procedure!
		public enum DirectoryFormats
		{
			Individual,
			Family
		}

		// NOTE: DO NOT CHANGE THE ORDER!
		// If you change the order, you MUST also change the store procedure!
		public enum GroupByOptions
		{
			None,
			GradYear,
			Grade,
			Department
		}


		public enum NameFormats
		{
			/// <summary>
			/// Last, First
			/// </summary>
			LastFirst,
			/// <summary>
			/// Last, First Middle
			/// </summary>
			LastFirstMiddle,
			/// <summary>
			/// Last, First (Nickname)
			/// </summary>
			LastFirstNick,
			/// <summary>
			/// Last, First Middle (Nickname)
			/// </summary>
			LastFirstMiddleNick,
			/// <summary>
			/// First Last
			/// </summary>
			FirstLast,
			/// <summary>
			/// First Middle Last
			/// </summary>
			FirstMiddleLast,
			/// <summary>
			/// First Last (Nickname)
			/// </summary>
			FirstLastNick,
			/// <summary>
			/// First Middle Last (Nickname)
			/// </summary>
			FirstMiddleLastNick,
			/// <summary>
			/// First (Nickname) Last
			/// </summary>
			FirstNickLast,
			/// <summary>
			/// Login name
			/// </summary>
			UserNameFormat

		}


		// NOTE: DO NOT CHANGE THE ORDER!
		// If you change the order, you MUST also change the store procedure!
		public enum ViewType
		{
			List,
			Grid,
			Map
		}


		// NOTE: DO NOT CHANGE THE ORDER!
		// If you change the order, you MUST also change the store procedure!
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
		#endregion

		#region Local Variables

		private int _DirectoryID;
		private string _DirectoryName;
		private int _SortOrder;
		private int _DefaultView;
		private bool _AllowPrint;
		private bool _CurrentPrint;
		private bool _IndividualPrint;
		private bool _FamilyPrint;
		private int _NameFormat;
		private bool _DisplayMaidenNames;
		private int _YearDisplay;
		private int _GroupBy;
		private int _FontSelected;
		private int _FontSize;
		private bool _DisplayList;
		private bool _DisplayGrid;
		private bool _DisplayMap;
		private bool _DefaultResults;
		private bool _DisplayDeceased;
		private List<Role> _Roles;
		private List<Facet> _Filters;
        private List<Role> _Access;

		#endregion

		#region Public Properties

		[DALColumn("directory_id")]
		public int DirectoryID
		{
			get { return _DirectoryID; }
			set { _DirectoryID = value; }
		}

        [DALColumn("sort_order")]
        public int SortOrder
        {
            get { return _SortOrder; }
            set { _SortOrder = value; }
        }

		[DALColumn("directory_name")]
		public string DirectoryName
		{
			get { return _DirectoryName; }
			set { _DirectoryName = value; }
		}

		[DALColumn("directory_view_type")]
		public int DefaultView
		{
			get { return _DefaultView; }
			set { _DefaultView = value; }
		}

		[DALColumn("print_mask")]
		public bool AllowPrint
		{
			get { return _AllowPrint; }
			set { _AllowPrint = value; }
		}

		[DALColumn("current_results_print")]
		public bool CurrentPrint
		{
			get { return _CurrentPrint; }
			set { _CurrentPrint = value; }
		}

		[DALColumn("individual_print")]
		public bool IndividualPrint
		{
			get { return _IndividualPrint; }
			set { _IndividualPrint = value; }
		}

		[DALColumn("family_print")]
		public bool FamilyPrint
		{
			get { return _FamilyPrint; }
			set { _FamilyPrint = value; }
		}

        [DALColumn("name_format")]
        public int NameFormat
        {
            get { return _NameFormat; }
            set { _NameFormat = value; }
        }

		[DALColumn("show_maiden_name")]
		public bool DisplayMaidenNames
		{
			get { return _DisplayMaidenNames; }
			set { _DisplayMaidenNames = value; }
		}

		[DALColumn("year_format")]
		public int YearDisplay
		{
			get { return _YearDisplay; }
			set { _YearDisplay = value; }
		}

		[DALColumn("group_by_option")]
        public int GroupBy
        {
            get { return _GroupBy; }
            set { _GroupBy = value; }
        }

		[DALColumn("font_selected")]
		public int FontSelected
		{
			get { return _FontSelected; }
			set { _FontSelected = value; }
		}

		[DALColumn("font_size")]
		public int FontSize
		{
			get { return _FontSize; }
			set { _FontSize = value; }
		}

		[DALColumn("display_list")]
		public bool DisplayList
		{
			get { return _DisplayList; }
			set { _DisplayList = value; }
		}

		[DALColumn("display_grid")]
		public bool DisplayGrid
		{
			get { return _DisplayGrid; }
			set { _DisplayGrid = value; }
		}

		[DALColumn("display_map")]
		public bool DisplayMap
		{
			get { return _DisplayMap; }
			set { _DisplayMap = value; }
		}

		/// <summary>
		/// Display Initial Results
		/// </summary>
		[DALColumn("display_initial_results")]
		public bool DefaultResults
		{
			get { return _DefaultResults; }
			set { _DefaultResults = value; }
		}

		[DALColumn("display_deceased")]
		public bool DisplayDeceased
		{
			get { return _DisplayDeceased; }
			set { _DisplayDeceased = value; }
		}

		public List<Role> Roles
		{
			get { return _Roles; }
			set { _Roles = value; }
		}

		public List<Facet> Filters
		{
			get { return _Filters; }
			set { _Filters = value; }
		}

        public List<Role> Access
        {
            get { return _Access; }
            set { _Access = value; }
        }

		#endregion

		#region Public Static Methods

		/// <summary>
		/// Directories the get.
		/// </summary>
		/// <param name="SchoolID">The school ID.</param>
		/// <param name="loggedInUserId">The logged in user id.</param>
		/// <returns>List Directory</returns>
		public static List<Directory> DirectoriesGet(int SchoolID, int loggedInUserId)
		{
			IDataReader idr = cSqlDataProvider.Instance(SchoolID).DirectoriesGet(loggedInUserId);
			return (cCBO.FillList<Directory>(idr));
		}

		/// <summary>
		/// Gets the directory.
		/// </summary>
		/// <param name="SchoolID">The school ID.</param>
		/// <param name="directoryID">The directory ID.</param>
		/// <param name="loggedInUserId">The logged in user id.</param>
		/// <returns>Directory</returns>
		public static Directory DirectoryGet(int SchoolID, int directoryID, int loggedInUserId)
		{
			IDataReader idr = cSqlDataProvider.Instance(SchoolID).DirectoryGet(directoryID, loggedInUserId);
			return (cCBO.FillType<Directory>((idr)));
		}

		/// <summary>
		/// Directories the roles get.
		/// </summary>
		/// <param name="SchoolID">The school ID.</param>
		/// <param name="directoryID">The directory ID.</param>
		/// <param name="loggedInUserId">The logged in user id.</param>
		public static List<Role> DirectoryRolesGet(int SchoolID, int directoryID, int loggedInUserId)
		{
			IDataReader idr = cSqlDataProvider.Instance(SchoolID).DirectoryRolesGet(loggedInUserId, directoryID);
			return (cCBO.FillList<Role>(idr));
		}

		/// <summary>
		/// Directories the facets get.
		/// </summary>
		/// <param name="SchoolID">The school ID.</param>
		/// <param name="directoryID">The directory ID.</param>
		/// <param name="loggedInUserId">The logged in user id.</param>
		public static List<Facet> DirectoryFacetsGet(int SchoolID, int directoryID, int loggedInUserId)
		{
			IDataReader idr = cSqlDataProvider.Instance(SchoolID).DirectoryFacetsGet(loggedInUserId, directoryID);
			return (cCBO.FillList<Facet>(idr));
		}

		#endregion

		#region Public XML Methods

		/// <summary>
		/// Directorieses the save.
		/// </summary>
		/// <param name="roles">The roles.</param>
		/// <param name="filters">The filters.</param>
		public void  DirectorySave(List<Role> roles, List<Facet> filters)
		{
			string rolesXML = GetRoleXML(roles);
			string facetsXML = GetFacetXML(filters);

			cSqlDataProvider.Instance(school_id.Value).DirectorySave(this, rolesXML, facetsXML, last_modify_user_id.Value);
		}

		/// <summary>
		/// Creates the object.
		/// </summary>
		/// <param name="loggedInUserId">The logged in user id.</param>
		/// <returns>Always 0.</returns>
		protected override int CreateObject(int loggedInUserId)
		{
			cSqlDataProvider.Instance(school_id.Value).DirectorySave(this, GetRoleXML(this.Roles),
				GetFacetXML(this.Filters), last_modify_user_id.Value);

			// If the Accesses were assigned in LinqObj, there will have values here. If there are Accesses 
			// assigned using the Directory_Save sproc, they are saved by a different way.
            if (this._Access != null)
            {
                if (this._Access.Count > 0)
                {
                    DirectorySecuritySave(school_id.Value, this.DirectoryID,
                        GetRoleXML(this._Access), this.last_modify_user_id.Value);
                }
            }

            return 0;
		}

        /// <summary>
        /// Updates the object.
        /// </summary>
        /// <param name="loggedInUserId">The logged in user id.</param>
        /// <returns>Always 0.</returns>
        protected override int UpdateObject(int loggedInUserId)
		{
			cSqlDataProvider.Instance(school_id.Value).DirectorySave(this, GetRoleXML(this.Roles),
					GetFacetXML(this.Filters), last_modify_user_id.Value);

		    // If the Accesses were assigned in LinqObj, there will have values here. If there are Accesses 
		    // assigned using the Directory_Save sproc, they are saved by a different way.
            if (this._Access != null)
		    {
		        if (this._Access.Count > 0)
		        {
		            DirectorySecuritySave(school_id.Value, this.DirectoryID,
		                GetRoleXML(this._Access), this.last_modify_user_id.Value);
		        }
		    }

            return 0;
		}

		#endregion

		#region Public Directory Class Methods

		/// <summary>
		/// Directorieses the delete.
		/// </summary>
		/// <param name="SchoolID">The school ID.</param>
		/// <param name="directoryID">The directory ID.</param>
		/// <param name="loggedInUserId">The logged in user id.</param>
		public static void DirectoryDelete(int SchoolID, int directoryID, int loggedInUserId)
		{
			cSqlDataProvider.Instance(SchoolID).DirectoryDelete(directoryID, loggedInUserId);
		}

		/// <summary>
		/// Directorys the sort bulk update.
		/// </summary>
		/// <param name="SchoolID">The school ID.</param>
		/// <param name="directoryXML">The directory XML.</param>
		/// <param name="loggedInUserId">The logged in user id.</param>
		public static void DirectorySortBulkUpdate(int SchoolID, string directoryXML,
			int loggedInUserId)
		{
			cSqlDataProvider.Instance(SchoolID).DirectorySortBulkUpdate(directoryXML, loggedInUserId);
		}

		/// <summary>
		/// Gets the directories security.
		/// </summary>
		/// <param name="SchoolID">The school ID.</param>
		/// <param name="directoryID">The directory ID.</param>
		/// <param name="loggedInUserId">The logged in user id.</param>
		/// <returns>Role List</returns>
		public static List<Role> DirectorySecurityGet(int SchoolID, int directoryID, int loggedInUserId)
		{
			IDataReader idr = cSqlDataProvider.Instance(SchoolID).DirectorySecurityGet(directoryID, loggedInUserId);
			return (cCBO.FillList<Role>(idr));
		}

		/// <summary>
		/// Directories the security save.
		/// </summary>
		/// <param name="SchoolID">The school ID.</param>
		/// <param name="directoryID">The directory ID.</param>
		/// <param name="rolesXML">The roles XML.</param>
		/// <param name="loggedInUserId">The logged in user id.</param>
		public static void DirectorySecuritySave(int SchoolID, int directoryID, string rolesXML,
			int loggedInUserId)
		{
			cSqlDataProvider.Instance(SchoolID).DirectorySecuritySave(directoryID, rolesXML, loggedInUserId);
		}

		/// <summary>
		/// Adds the into my contacts.
		/// </summary>
		/// <param name="SchoolID">The school ID of the contacts database.</param>
		/// <param name="viewerID">The viewer ID.</param>
		/// <param name="contactUserID">The contact user ID.</param>
		public static int MyContactsAdd(int SchoolID, int viewerID, int contactUserID)
		{
			return cSqlDataProvider.Instance(SchoolID).MyContactsAdd(viewerID, contactUserID);
		}

		/// <summary>
		/// Deletes from my contacts.
		/// </summary>
		/// <param name="SchoolID">The school ID of the contacts database.</param>
		/// <param name="myContactsID">My contacts ID (directories.my_contacts). </param>
		public static void MyContactsDelete(int SchoolID, int myContactsID)
		{
			cSqlDataProvider.Instance(SchoolID).MyContactsDelete(myContactsID);
		}

		/// <summary>
		/// Gets the contact ID.
		/// </summary>
		/// <param name="SchoolID">The school ID of the contacts database.</param>
		/// <param name="viewerID">The viewer ID.</param>
		/// <param name="contactUserID">The contact user ID.</param>
		public static int GetContactID(int SchoolID, int viewerID, int contactUserID)
		{
			return cSqlDataProvider.Instance(SchoolID).GetContactID(viewerID, contactUserID);
		}


		#endregion

		#region Public Static Role XML Methods

        /// <summary>
        /// Gets the role XML.
        /// </summary>
        /// <param name="roles">The roles.</param>
        private string GetRoleXML(List<Role> roles)
	    {
            string roleXML = string.Empty;

            if (roles != null)
            {
                if (roles.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    XmlWriter writer;
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.CheckCharacters = true;
                    settings.CloseOutput = true;
                    settings.OmitXmlDeclaration = true;

                    writer = XmlWriter.Create(sb, settings);

                    // begin writing the XML document
                    writer.WriteStartDocument();
                    writer.WriteStartElement("roles");

                    for (int i = 0; i < roles.Count; i++)
                    {
                        writer.WriteStartElement("role");
                        writer.WriteAttributeString("role_id", Convert.ToString(roles[i].role_id));
                        writer.WriteEndElement();
                    }

                    // end writing the XML document
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                    roleXML = sb.ToString();
                }
            }

	        return roleXML;
	    }

        /// <summary>
        /// Gets the facet XML.
        /// </summary>
        /// <param name="facets">The facets.</param>
        private string GetFacetXML(List<Facet> facets)
	    {
            string facetXML=string.Empty;

            if (facets != null)
            {
                if (facets.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    XmlWriter writer;
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.CheckCharacters = true;
                    settings.CloseOutput = true;
                    settings.OmitXmlDeclaration = true;

                    writer = XmlWriter.Create(sb, settings);

                    // begin writing the XML document
                    writer.WriteStartDocument();
                    writer.WriteStartElement("fields");

                    for (int i = 0; i < facets.Count; i++)
                    {
                        writer.WriteStartElement("field");
                        writer.WriteAttributeString("field_id", Convert.ToString(facets[i].FieldID));

                        if (facets[i].SortOrder >= 0)
                        {
                            writer.WriteAttributeString("sort_order", Convert.ToString(facets[i].SortOrder));
                        }
                        else
                        {
                            writer.WriteAttributeString("sort_order", "0");
                        }

                        if (facets[i].DisplayOrder >= 0)
                        {
                            writer.WriteAttributeString("facet_display_order", Convert.ToString(facets[i].DisplayOrder));
                        }
                        else
                        {
                            writer.WriteAttributeString("facet_display_order", "0");
                        }

                        writer.WriteEndElement();
                    }

                    // end writing the XML document
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                    facetXML = sb.ToString();
                }
            }

            return facetXML;
	    }

		#endregion


	}
}
