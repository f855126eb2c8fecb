/*
 * Declares the directory data calls: directory definitions with their roles, facets and security,
 * viewer-scoped search results and facet counts, the viewer's own contacts, a family print view
 * and address geocode saves. Every read takes the viewer id first, and multi-valued inputs such as
 * roles, facets, sort order and addresses travel as XML strings. Results and facet counts each
 * come in four forms, chosen by the active filters: Initial with none, XML with chosen facets,
 * Value with search text and nameOnly, and ValueAndXML with both. Contacts are added by user pair,
 * but MyContactsDelete takes the contact row id, so a caller holding only the pair calls
 * GetContactID first.
 */
using System.Data;
using System.Linq;
using quateBex.nBusObjInterfaces.nDirectory;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// All data provider methods for directories
    /// </summary>
    public interface IDbDataProviderForDirectory
    {
        /// <summary>
        /// Gets all directories for the given user's roles
        /// </summary>
        /// <param name="viewerID"></param>
        /// <returns></returns>
        IDataReader DirectoriesGet(int viewerID);

        /// <summary>
        /// get one directory for the given user's roles.
        /// </summary>
        /// <param name="viewerID"></param>
        /// <param name="directoryID"></param>
        /// <returns></returns>
        IDataReader DirectoryGet(int viewerID, int directoryID);

        /// <summary>
        /// get the roles of the given directory
        /// </summary>
        /// <param name="viewerID"></param>
        /// <param name="directoryID"></param>
        /// <returns></returns>
        IDataReader DirectoryRolesGet(int viewerID, int directoryID);

        /// <summary>
        /// get the facets of the given directory
        /// </summary>
        /// <param name="viewerID"></param>
        /// <param name="directoryID"></param>
        /// <returns></returns>
        IDataReader DirectoryFacetsGet(int viewerID, int directoryID);

        /// <summary>
        /// get all the facets
        /// </summary>
        /// <param name="viewerID"></param>
        /// <returns></returns>
        IDataReader FacetsGet(int viewerID);

        /// <summary>
        /// calls the stored procedure to save directory information
        /// </summary>
        /// <param name="directory"></param>
        /// <param name="roleXML"></param>
        /// <param name="facetXML"></param>
        /// <param name="lastModify"></param>
        void DirectorySave(IDirectory directory, string roleXML, string facetXML, int lastModify);

        /// <summary>
        /// calls this stored procedure to delete directory information
        /// </summary>
        /// <param name="loggedInUserId"></param>
        /// <param name="directoryID"></param>
        void DirectoryDelete(int loggedInUserId, int directoryID);

        /// <summary>
        /// calls this stored procedure to bulk update (sorting) of directories
        /// </summary>
        /// <param name="directoryXML"></param>
        /// <param name="lastModify"></param>
        void DirectorySortBulkUpdate(string directoryXML, int lastModify);

        /// <summary>
        /// calls this stored procedure to get the security of a directory
        /// </summary>
        /// <param name="viewerID"></param>
        /// <param name="directoryID"></param>
        /// <returns></returns>
        IDataReader DirectorySecurityGet(int viewerID, int directoryID);

        /// <summary>
        /// calls this stored procedure to save the security of a directory
        /// </summary>
        /// <param name="directoryID"></param>
        /// <param name="rolesXML"></param>
        /// <param name="lastModify"></param>
        void DirectorySecuritySave(int directoryID, string rolesXML, int lastModify);

        /// <summary>
        /// calls this stored procedure to get initial set of directory results appropriate for a MiniCorTable
        /// </summary>
        /// <param name="viewerID"></param>
        /// <param name="directoryID"></param>
        /// <param name="userCount"></param>
        /// <returns></returns>
        IDataReader DirectoryResultsInitialGet(int viewerID, int directoryID, int userCount);

        /// <summary>
        /// calls this stored procedure to get directory results based on facets
        /// </summary>
        /// <param name="viewerID"></param>
        /// <param name="directoryID"></param>
        /// <param name="facetsXML"></param>
        /// <returns></returns>
        IDataReader DirectoryResultsXMLGet(int viewerID, int directoryID, string facetsXML);

        /// <summary>
        /// calls this stored procedure to get directory results based on search. 10/28/14 added nameOnly toggle
        /// </summary>
        /// <param name="viewerID"></param>
        /// <param name="directoryID"></param>
        /// <param name="search"></param>
        /// <param name="userCount"></param>
        /// <param name="nameOnly"></param>
        /// <returns></returns>
        IDataReader DirectoryResultsValueGet(int viewerID, int directoryID, string search, int userCount, bool nameOnly);

        /// <summary>
        /// calls this stored procedure to get combined directory results based on search and facets. 10/28/14 added nameOnly toggle
        /// </summary>
        /// <param name="viewerID"></param>
        /// <param name="directoryID"></param>
        /// <param name="search"></param>
        /// <param name="facetsXML"></param>
        /// <param name="nameOnly"></param>
        /// <returns></returns>
        IDataReader DirectoryResultsValueAndXMLGet(int viewerID, int directoryID, string search, string facetsXML, bool nameOnly);

        /// <summary>
        /// calls this stored procedure to get the initial set of facets for the given directory and the given facet
        /// </summary>
        /// <param name="viewerID"></param>
        /// <param name="directoryID"></param>
        /// <param name="facetIndexID"></param>
        /// <returns></returns>
        IDataReader DirectoryFacetsInitialGet(int viewerID, int directoryID, int facetIndexID);

        /// <summary>
        /// Same inputs as DirectoryFacetsInitialGet without facetIndexID, so no single facet is
        /// named. It is the facet-count form for when no facet is chosen and no search is typed,
        /// matching DirectoryResultsInitialGet, though it takes no userCount. Using the same filter
        /// form for the results call and the facet call keeps both on the same inputs.
        /// </summary>
        IDataReader DirectoryFacetsInitialGetAll(int viewerID, int directoryID);

        /// <summary>
        /// calls this stored procedure to get counts of given facet based on chosen facets
        /// </summary>
        /// <param name="viewerID"></param>
        /// <param name="directoryID"></param>
        /// <param name="facetsXML"></param>
        /// <param name="facetIndexID"></param>
        /// <returns></returns>
        IDataReader DirectoryFacetsXMLGet(int viewerID, int directoryID, string facetsXML, int facetIndexID);

        /// <summary>
        /// Counterpart of DirectoryFacetsXMLGet without facetIndexID, so it names no single facet.
        /// Its inputs match DirectoryResultsXMLGet exactly. When only facets are active, the same
        /// facetsXML string can be passed to both calls so that the results and the counts describe
        /// the same selection.
        /// </summary>
        IDataReader DirectoryFacetsXMLGetAll(int viewerID, int directoryID, string facetsXML);

        /// <summary>
        /// calls this stored procedure to get counts of given facet based on search. 10/28/14 added nameOnly toggle
        /// </summary>
        /// <param name="viewerID"></param>
        /// <param name="directoryID"></param>
        /// <param name="search"></param>
        /// <param name="facetIndexID"></param>
        /// <param name="nameOnly"></param>
        /// <returns></returns>
        IDataReader DirectoryFacetsValueGet(int viewerID, int directoryID, string search, int facetIndexID, bool nameOnly);

        /// <summary>
        /// Counterpart of DirectoryFacetsValueGet without facetIndexID, for when only search text
        /// is active. It keeps nameOnly, so passing the same search and nameOnly used for
        /// DirectoryResultsValueGet keeps the counts on the same filter. Unlike that results call,
        /// it takes no userCount.
        /// </summary>
        IDataReader DirectoryFacetsValueGetAll(int viewerID, int directoryID, string search, bool nameOnly);

        /// <summary>
        /// this method gets the facets that satisfy a search and new facets. 10/28/14 added nameOnly toggle
        /// </summary>
        /// <param name="viewerID"></param>
        /// <param name="directoryID"></param>
        /// <param name="search"></param>
        /// <param name="facetsXML"></param>
        /// <param name="facetIndexID"></param>
        /// <param name="nameOnly"></param>
        /// <returns></returns>
        IDataReader DirectoryFacetsValueAndXMLGet(int viewerID, int directoryID, string search, string facetsXML, int facetIndexID, bool nameOnly);

        /// <summary>
        /// Counterpart of DirectoryFacetsValueAndXMLGet without facetIndexID, for when search text
        /// and chosen facets are both active. Example: a viewer types a surname and ticks one
        /// facet, so neither the Value form nor the XML form alone covers that state. The results
        /// then come from DirectoryResultsValueAndXMLGet and the counts from this call, both given
        /// the same search, facetsXML and nameOnly. If the viewer then clears the search, the XML
        /// pair applies instead.
        /// </summary>
        IDataReader DirectoryFacetsValueAndXMLGetAll(int viewerID, int directoryID, string search, string facetsXML, bool nameOnly);

        /// <summary>
        /// get the userIDs of a user's myContacts.
        /// </summary>
        /// <param name="viewerID"></param>
        /// <returns></returns>
        IDataReader MyContactIDsGet(int viewerID);

        /// <summary>
        /// this will do a normal search on myContactIDs. the search should return a list of results based on the search.
        /// </summary>
        /// <param name="viewerID"></param>
        /// <param name="search"></param>
        /// <param name="nameOnly"></param>
        /// <returns></returns>
        IDataReader MyContactsGet(int viewerID, string search, bool nameOnly);

        /// <summary>
        /// add a user to the usercontacts table
        /// </summary>
        /// <param name="viewerID"></param>
        /// <param name="contactUserID"></param>
        int MyContactsAdd(int viewerID, int contactUserID);

        /// <summary>
        /// delete a user from usercontacts table
        /// </summary>
        /// <param name="myContactsID"></param>
        void MyContactsDelete(int myContactsID);

        /// <summary>
        /// get the userContactID based on viewerID and contactUserID
        /// </summary>
        /// <param name="viewerID"></param>
        /// <param name="intcontactUserID"></param>
        /// <returns></returns>
        int GetContactID(int viewerID, int intcontactUserID);

        /// <summary>
        /// get user info and contact info in same family as given user. 
        /// </summary>
        /// <param name="viewerID"></param>
        /// <param name="directoryID"></param>
        /// <returns></returns>
        IDataReader DirectoryFamilyPrintGet(int viewerID, int directoryID);

        /// <param name="addressXml"></param>
        void AddressGeocodeSave(string addressXml, int lastModify);
    }
}
