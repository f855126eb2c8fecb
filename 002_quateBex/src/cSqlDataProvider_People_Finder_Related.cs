/*
 * Runs the people-directory stored procedures for the current school. These read and save
 * directory definitions with their role and facet lists, save bulk sort order and security, run
 * searches with parallel facet lookups, maintain a viewer's contact list and fetch family print
 * data. Every call builds a stored-procedure command, binds this.SchoolId first (MyContactsDelete
 * excepted), adds its own arguments, then returns an open reader, executes with no result, or
 * reads a single scalar. Searches come in four variants keyed by which filters are present: none,
 * a facets XML document, a search string, or both. Each facet lookup comes both as a version
 * taking a facet index and as a GetAll version that omits it.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using quateBex.nBusObjInterfaces.nDirectory;
using quateBex.nDalInterfaces;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex
{
	public partial class cSqlDataProvider : IDbDataProvider
	{
		#region Directory CRUD
		/// <summary>
		/// The viewer id passes through cNull.GetNull before binding. The other viewer ids in this
		/// file are bound as plain integers.
		/// </summary>
		public IDataReader DirectoriesGet(int viewerID)
		{
			using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_directory_manage_get"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@user_id", DbType.Int32, cNull.GetNull(viewerID));

				// The using block disposes only the command object. The caller must close or
				// dispose the returned reader to release its connection, and this applies to every
				// reader returned in this file.
				return this._db.ExecuteReader(cmd);
			}
		}
		/// <summary>
		/// Deletes by school and directory id only. ExecuteNonQuery's affected-row count is
		/// discarded, so a directory that does not exist raises no error here.
		/// </summary>
		public void DirectoryDelete(int directoryID, int lastModifyUserID)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_directory_delete"))
			{
                this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@directory_id", DbType.Int32, directoryID);
				this._db.ExecuteNonQuery(cmd);
			}

		}
		/// <summary>
		/// Reads by school and directory id. DirectoryRolesGet and DirectoryFacetsGet use the same
		/// two keys against separate procedures, so the directory row, its roles and its facets
		/// arrive as three separate readers.
		/// </summary>
		public IDataReader DirectoryGet(int viewerID, int directoryID)
		{
			using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_directory_get"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@directory_id", DbType.Int32, directoryID);

				return this._db.ExecuteReader(cmd);
			}
		}
		public IDataReader DirectoryRolesGet(int viewerID, int directoryID)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_directory_get_roles"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@directory_id", DbType.Int32, directoryID); 
				
				return this._db.ExecuteReader(cmd);
			}
		}
		public IDataReader DirectoryFacetsGet(int viewerID, int directoryID)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_directory_get_facets"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@directory_id", DbType.Int32, directoryID); 
				
				return this._db.ExecuteReader(cmd);
			}
		}
		/// <summary>
		/// The procedure receives only the school id and no directory id, unlike
		/// DirectoryFacetsGet.
		/// </summary>
		public IDataReader FacetsGet(int viewerID)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_directory_facets_get"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				
				return this._db.ExecuteReader(cmd);
			}
		}
		/// <summary>
		/// Every setting on the directory object is bound individually. Whatever scalar the
		/// procedure returns is written back to directory.DirectoryID, so callers read the saved id
		/// from the object after the call.
		/// </summary>
		public void DirectorySave(IDirectory directory, string roleXML, string facetXML, int lastModify)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_directory_save"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@directory_id", DbType.Int32, cNull.GetNull(directory.DirectoryID));
				this._db.AddInParameter(cmd, "@directory_name", DbType.String, directory.DirectoryName);
				// The view, print, name, year, group-by and font settings are bound as
				// DbType.Byte, so their values have to fit in 0 to 255 when the command runs.
				this._db.AddInParameter(cmd, "@view_type", DbType.Byte, directory.DefaultView); 
				this._db.AddInParameter(cmd, "@display_list", DbType.Boolean, directory.DisplayList); 
				this._db.AddInParameter(cmd, "@display_grid", DbType.Boolean, directory.DisplayGrid); 
				this._db.AddInParameter(cmd, "@display_map", DbType.Boolean, directory.DisplayMap); 
				this._db.AddInParameter(cmd, "@sort_order", DbType.Int32, directory.SortOrder); 
				this._db.AddInParameter(cmd, "@print_enabled", DbType.Byte, directory.AllowPrint); 
				this._db.AddInParameter(cmd, "@individual_print", DbType.Byte, directory.IndividualPrint);
				this._db.AddInParameter(cmd, "@family_print", DbType.Byte, directory.FamilyPrint);
				this._db.AddInParameter(cmd, "@current_results_print", DbType.Byte, directory.CurrentPrint);
				this._db.AddInParameter(cmd, "@name_format", DbType.Byte, directory.NameFormat); 
				this._db.AddInParameter(cmd, "@year_format", DbType.Byte, directory.YearDisplay); 
				this._db.AddInParameter(cmd, "@group_by_option", DbType.Byte, directory.GroupBy); 
				this._db.AddInParameter(cmd, "@show_maiden_name", DbType.Boolean, directory.DisplayMaidenNames); 
				this._db.AddInParameter(cmd, "@font_selected", DbType.Byte, directory.FontSelected); 
				this._db.AddInParameter(cmd, "@font_size", DbType.Byte, directory.FontSize); 
				// roleXML and facetXML are sent as DbType.Xml, so each must be well-formed XML for
				// the server to accept the call.
				this._db.AddInParameter(cmd, "@roles_xml", DbType.Xml, roleXML); 
				this._db.AddInParameter(cmd, "@facets_xml", DbType.Xml, facetXML); 
				this._db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModify);
				this._db.AddInParameter(cmd, "@display_initial_results", DbType.Boolean, directory.DefaultResults);
				this._db.AddInParameter(cmd, "@display_deceased", DbType.Boolean, directory.DisplayDeceased);

				// Convert.ToInt32 turns a null scalar (no row selected) into 0 and throws on
				// DBNull. A save whose procedure selects nothing therefore leaves DirectoryID at
				// 0.
				directory.DirectoryID = Convert.ToInt32(this._db.ExecuteScalar(cmd));
			}
		}
		/// <summary>
		/// Saves sort data for many directories in one round trip; the data travels inside
		/// directoryXML rather than as separate parameters.
		/// </summary>
		public void DirectorySortBulkUpdate(string directoryXML, int lastModify)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_directory_sort_save"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@directory_xml", DbType.Xml, directoryXML);
				this._db.AddInParameter(cmd, "@last_modify_user_id", DbType.Int32, lastModify);

				this._db.ExecuteNonQuery(cmd);
			}
		}
		#endregion


		#region Directory Security
		/// <summary>
		/// Pairs with DirectorySecuritySave: both address a directory by school and directory id.
		/// </summary>
		public IDataReader DirectorySecurityGet(int directoryID, int viewerID)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_directory_security_get"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@directory_id", DbType.Int32, directoryID);

				return this._db.ExecuteReader(cmd);
			}
		}
		/// <summary>
		/// rolesXML carries the whole role list in one XML parameter. Nothing is returned, so the
		/// caller learns of a failure only through an exception.
		/// </summary>
		public void DirectorySecuritySave(int directoryID, string rolesXML, int lastModify)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_directory_security_save"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@directory_id", DbType.Int32, directoryID);
				this._db.AddInParameter(cmd, "@roles_xml", DbType.Xml, rolesXML);

				this._db.ExecuteNonQuery(cmd);
			}
		}
		#endregion


		#region Directory Run
		public IDataReader DirectoryResultsInitialGet(int viewerID, int directoryID, int userCount)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_directory_search_initial"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@user_id", DbType.Int32, viewerID);
				this._db.AddInParameter(cmd, "@directory_id", DbType.Int32, directoryID);
				this._db.AddInParameter(cmd, "@user_count", DbType.Int32, userCount);

				return this._db.ExecuteReader(cmd);
			}
		}
		/// <summary>
		/// Facet-filtered search: the chosen facets travel in facetsXML, with no search text and no
		/// user count.
		/// </summary>
		public IDataReader DirectoryResultsXMLGet(int viewerID, int directoryID, string facetsXML)
		{
			using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_directory_search_xml"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@user_id", DbType.Int32, viewerID);
				this._db.AddInParameter(cmd, "@directory_id", DbType.Int32, directoryID);
				this._db.AddInParameter(cmd, "@facets_xml", DbType.Xml, facetsXML);

				return this._db.ExecuteReader(cmd);
			}
		}
		public IDataReader DirectoryResultsValueGet(int viewerID, int directoryID, string search, int userCount, bool nameOnly)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_directory_search_value"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@user_id", DbType.Int32, viewerID);
				this._db.AddInParameter(cmd, "@directory_id", DbType.Int32, directoryID);
				this._db.AddInParameter(cmd, "@search", DbType.String, search);
				this._db.AddInParameter(cmd, "@user_count", DbType.Int32, userCount);
				this._db.AddInParameter(cmd, "@name_search_only", DbType.Boolean, nameOnly);
				

				return this._db.ExecuteReader(cmd);
			}
		}
		/// <summary>
		/// Combines the text filter and the facet filter; unlike DirectoryResultsValueGet, it takes
		/// no user count.
		/// </summary>
		public IDataReader DirectoryResultsValueAndXMLGet(int viewerID, int directoryID, string search, string facetsXML, bool nameOnly)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_directory_search_v_and_x"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@user_id", DbType.Int32, viewerID);
				this._db.AddInParameter(cmd, "@directory_id", DbType.Int32, directoryID);
				this._db.AddInParameter(cmd, "@search", DbType.String, search);
				this._db.AddInParameter(cmd, "@facets_xml", DbType.Xml, facetsXML);
				this._db.AddInParameter(cmd, "@name_search_only", DbType.Boolean, nameOnly);
				
				return this._db.ExecuteReader(cmd);
			}
		}

		public IDataReader DirectoryFacetsInitialGet(int viewerID, int directoryID, int facetIndexID)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_directory_facets_initial"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@user_id", DbType.Int32, viewerID);
				this._db.AddInParameter(cmd, "@directory_id", DbType.Int32, directoryID);
				this._db.AddInParameter(cmd, "@facet_index_id", DbType.Int32, facetIndexID);

				return this._db.ExecuteReader(cmd);
			}
		}

		/// <summary>
		/// Same inputs as DirectoryFacetsInitialGet, less facetIndexID.
		/// </summary>
		public IDataReader DirectoryFacetsInitialGetAll(int viewerID, int directoryID)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.directory_facets_initial"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@user_id", DbType.Int32, viewerID);
				this._db.AddInParameter(cmd, "@directory_id", DbType.Int32, directoryID);

				return this._db.ExecuteReader(cmd);
			}
		}
		public IDataReader DirectoryFacetsXMLGet(int viewerID, int directoryID, string facetsXML, int facetIndexID)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_directory_facets_xml"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@user_id", DbType.Int32, viewerID);
				this._db.AddInParameter(cmd, "@directory_id", DbType.Int32, directoryID);
				this._db.AddInParameter(cmd, "@facets_xml", DbType.Xml, facetsXML);
				this._db.AddInParameter(cmd, "@facet_index_id", DbType.Int32, facetIndexID);

				return this._db.ExecuteReader(cmd);
			}
		}
		/// <summary>
		/// Same as DirectoryFacetsXMLGet without the facet index.
		/// </summary>
		public IDataReader DirectoryFacetsXMLGetAll(int viewerID, int directoryID, string facetsXML)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.directory_facets_xml"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@user_id", DbType.Int32, viewerID);
				this._db.AddInParameter(cmd, "@directory_id", DbType.Int32, directoryID);
				this._db.AddInParameter(cmd, "@facets_xml", DbType.Xml, facetsXML);

				return this._db.ExecuteReader(cmd);
			}
		}
		/// <summary>
		/// Unlike DirectoryResultsValueGet, this takes no user count. search and nameOnly are bound
		/// exactly as in that search, so both calls see the same text filter.
		/// </summary>
		public IDataReader DirectoryFacetsValueGet(int viewerID, int directoryID, string search, int facetIndexID, bool nameOnly)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_directory_facets_value"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@user_id", DbType.Int32, viewerID);
				this._db.AddInParameter(cmd, "@directory_id", DbType.Int32, directoryID);
				this._db.AddInParameter(cmd, "@search", DbType.String, search);
				this._db.AddInParameter(cmd, "@facet_index_id", DbType.Int32, facetIndexID);
				this._db.AddInParameter(cmd, "@name_search_only", DbType.Boolean, nameOnly);
				

				return this._db.ExecuteReader(cmd);
			}
		}
		/// <summary>
		/// Same as DirectoryFacetsValueGet without the facet index.
		/// </summary>
		public IDataReader DirectoryFacetsValueGetAll(int viewerID, int directoryID, string search, bool nameOnly)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.directory_facets_value"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@user_id", DbType.Int32, viewerID);
				this._db.AddInParameter(cmd, "@directory_id", DbType.Int32, directoryID);
				this._db.AddInParameter(cmd, "@search", DbType.String, search);
				this._db.AddInParameter(cmd, "@name_search_only", DbType.Boolean, nameOnly);
				

				return this._db.ExecuteReader(cmd);
			}
		}
		/// <summary>
		/// Carries every filter at once: search text, facets XML, the facet index and the name-only
		/// flag.
		/// </summary>
		public IDataReader DirectoryFacetsValueAndXMLGet(int viewerID, int directoryID, string search, string facetsXML, int facetIndexID, bool nameOnly)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_directory_facets_v_and_x"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@user_id", DbType.Int32, viewerID);
				this._db.AddInParameter(cmd, "@directory_id", DbType.Int32, directoryID);
				this._db.AddInParameter(cmd, "@search", DbType.String, search);
				this._db.AddInParameter(cmd, "@facets_xml", DbType.Xml, facetsXML);
				this._db.AddInParameter(cmd, "@facet_index_id", DbType.Int32, facetIndexID);
				this._db.AddInParameter(cmd, "@name_search_only", DbType.Boolean, nameOnly);

				return this._db.ExecuteReader(cmd);
			}
		}
		public IDataReader DirectoryFacetsValueAndXMLGetAll(int viewerID, int directoryID, string search, string facetsXML, bool nameOnly)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.directory_facets_v_and_x"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@user_id", DbType.Int32, viewerID);
				this._db.AddInParameter(cmd, "@directory_id", DbType.Int32, directoryID);
				this._db.AddInParameter(cmd, "@search", DbType.String, search);
				this._db.AddInParameter(cmd, "@facets_xml", DbType.Xml, facetsXML);
				this._db.AddInParameter(cmd, "@name_search_only", DbType.Boolean, nameOnly);
				

				return this._db.ExecuteReader(cmd);
			}
		}
		#endregion

		#region My Contacts
		/// <summary>
		/// Returns only the identifiers of the viewer's contacts, scoped to this.SchoolId.
		/// </summary>
		public IDataReader MyContactIDsGet(int viewerID)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.my_contacts_ids_get"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@user_id", DbType.Int32, viewerID);

				return this._db.ExecuteReader(cmd);
			}
		}
		public IDataReader MyContactsGet(int viewerID, string search, bool nameOnly)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.my_contacts_get"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@user_id", DbType.Int32, viewerID);
				this._db.AddInParameter(cmd, "@search", DbType.String, cNull.GetNull(search));
				this._db.AddInParameter(cmd, "@name_search_only", DbType.Boolean, nameOnly);
				

				return this._db.ExecuteReader(cmd);
			}
		}
		/// <summary>
		/// Returns the procedure's scalar as an int. Convert.ToInt32 gives 0 for a null scalar and
		/// throws on DBNull.
		/// </summary>
		public int MyContactsAdd(int viewerID, int contactUserID)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.my_contacts_add"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@user_id", DbType.Int32, viewerID);
				this._db.AddInParameter(cmd, "@contact_user_id", DbType.Int32, contactUserID);
				
				return Convert.ToInt32(this._db.ExecuteScalar(cmd));
			}
		}
		public void MyContactsDelete(int myContactsID)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.my_contacts_delete"))
			{
				this._db.AddInParameter(cmd, "@my_contacts_id", DbType.Int32, myContactsID);

				this._db.ExecuteNonQuery(cmd);
			}
		}
		/// <summary>
		/// Returns 0 when the check procedure yields no row, because ExecuteScalar then gives null
		/// and myID keeps its starting value. A row whose first column is 57 returns 57. A DBNull
		/// first column still reaches Convert.ToInt32 and throws.
		/// </summary>
		public int GetContactID(int viewerID, int contactUserID)
		{
            using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.my_contacts_check"))
			{
				int myID = 0;
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@user_id", DbType.Int32, viewerID);
				this._db.AddInParameter(cmd, "@contact_id", DbType.Int32, contactUserID);

				object result = this._db.ExecuteScalar(cmd);
				if (result != null)
				{
					myID = Convert.ToInt32(result);
				}

				return myID;
			}
		}
		#endregion

		#region Print
		/// <summary>
		/// Family print rows for one directory, scoped by school, viewer and directory id.
		/// </summary>
		public IDataReader DirectoryFamilyPrintGet(int viewerID, int directoryID)
		{
			using (DbCommand cmd = this._db.GetStoredProcCommand("dbo.pd_directory_family_print"))
			{
				this._db.AddInParameter(cmd, "@school_id", DbType.Int32, this.SchoolId);
				this._db.AddInParameter(cmd, "@user_id", DbType.Int32, viewerID);
				this._db.AddInParameter(cmd, "@directory_id", DbType.Int32, directoryID);

				return this._db.ExecuteReader(cmd);
			}
		}

		#endregion
	}
}
