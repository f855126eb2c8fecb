/*
 * Covers directory data calls: definitions with their roles, facets and security, search results
 * and facets, and a user's own contact list. Most reads take the viewer id first. Results and
 * facets come in parallel families, split by what narrows them: nothing, a facets XML string, a
 * search value, or both. Each facet family also has a per-facet method and an All variant.
 */
#region Namespace/USING directives
using System;
using System.Data;
using clEnum.nEnum;
using clEnum.cEnum;
using quateBex.nBusObjInterfaces.nDirectory;
#endregion
namespace quateBex.nDalInterfaces {
	public interface IDbDataProviderForDirectory {
        #region Directory
        IDataReader DirectoriesGet(Int32 viewerID);
        IDataReader DirectoryGet(Int32 viewerID, Int32 directoryID);
        IDataReader DirectoryRolesGet(Int32 viewerID, Int32 directoryID);
        IDataReader DirectoryFacetsGet(Int32 viewerID, Int32 directoryID);
        IDataReader FacetsGet(Int32 viewerID);
        /// <summary>
        /// Roles and facets are passed as XML strings beside the directory object, with the
        /// modifying user id last.
        /// </summary>
        void DirectorySave(IDirectory directory, string roleXML, string facetXML, Int32 lastModify);
        void DirectoryDelete(int loggedInUserId, int directoryID);
        void DirectorySortBulkUpdate(string directoryXML, Int32 lastModify);
        IDataReader DirectorySecurityGet(Int32 viewerID, Int32 directoryID);
        void DirectorySecuritySave(Int32 directoryID, string rolesXML, Int32 lastModify);
        /// <summary>
        /// Of the four result reads, only this one and DirectoryResultsValueGet take a userCount;
        /// the XML variants take facetsXML instead.
        /// </summary>
        IDataReader DirectoryResultsInitialGet(int viewerID, int directoryID, int userCount);
        IDataReader DirectoryResultsXMLGet(int viewerID, int directoryID, string facetsXML);
        /// <summary>
        /// nameOnly is required wherever a search string is passed, in both the result and the
        /// facet families.
        /// </summary>
        IDataReader DirectoryResultsValueGet(int viewerID, int directoryID, string search, int userCount, bool nameOnly);
        IDataReader DirectoryResultsValueAndXMLGet(int viewerID, int directoryID, string search, string facetsXML, bool nameOnly);
        /// <summary>
        /// Each facet read names a single facetIndexID, and its matching All method drops that
        /// argument.
        /// </summary>
        IDataReader DirectoryFacetsInitialGet(int viewerID, int directoryID, int facetIndexID);
        IDataReader DirectoryFacetsInitialGetAll(int viewerID, int directoryID);
        IDataReader DirectoryFacetsXMLGet(int viewerID, int directoryID, string facetsXML, int facetIndexID);
        IDataReader DirectoryFacetsXMLGetAll(int viewerID, int directoryID, string facetsXML);
        IDataReader DirectoryFacetsValueGet(int viewerID, int directoryID, string search, int facetIndexID, bool nameOnly);
        IDataReader DirectoryFacetsValueGetAll(int viewerID, int directoryID, string search, bool nameOnly);
        IDataReader DirectoryFacetsValueAndXMLGet(int viewerID, int directoryID, string search, string facetsXML, int facetIndexID, bool nameOnly);
        IDataReader DirectoryFacetsValueAndXMLGetAll(int viewerID, int directoryID, string search, string facetsXML, bool nameOnly);
        IDataReader MyContactIDsGet(int viewerID);
        IDataReader MyContactsGet(int viewerID, string search, bool nameOnly);
        /// <summary>
        /// Returns an int. MyContactsDelete takes a myContactsID rather than the pair of user ids
        /// used here.
        /// </summary>
        int MyContactsAdd(int viewerID, int contactUserID);
        void MyContactsDelete(int myContactsID);
        /// <summary>
        /// Takes the same viewer and contact user pair as MyContactsAdd, and returns an int.
        /// </summary>
        int GetContactID(int viewerID, int intcontactUserID);
        IDataReader DirectoryFamilyPrintGet(int viewerID, int directoryID);
        #endregion
    }
}
