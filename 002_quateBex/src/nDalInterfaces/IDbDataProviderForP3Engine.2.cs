/*
 * Declares the database contract behind the P3 application shell: task and API route loading per
 * user, personas, favorites, school and user parameters, culture, styling, app source versions,
 * school status and browser lookups. Each member ending in ForWhUser has the same parameters as
 * its counterpart without that suffix.
 */
using System;
using System.Data;
using quateBex.nBusObjInterfaces.nP3Engine;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Interface for P3 Engine
    /// </summary>
    public interface IDbDataProviderForP3Engine
    {
        #region Generic App
        IDataReader P3MasterTaskLoad(int user_id, int? navloc);
        IDataReader P3MasterTaskLoadForWhUser(int user_id, int? navloc);
        IDataReader P3UserStatus(string token);
        IDataReader GetApiRoutesForUser(int user_id);
        IDataReader GetApiRoutesForWhUser(int user_id);
        IDataReader GetUserParamP3(int userId, int masterUserId);
        IDataReader GetSchoolParamP3();
        IDataReader GetSchoolCulture();
        /// <summary>
        /// Takes culture as an int together with hoursFromServer and a timezone string, and returns
        /// an int.
        /// </summary>
        int SetSchoolCulture(int loggedInUserId, int culture, int hoursFromServer, string timezone);
        IDataReader GetPersonasForUser(int user_id);
        IDataReader GetPersonasForWhUser(int user_id);
        IDataReader GetTaskFavorites(int user_id);
        IDataReader GetParentChildren(int user_id);
        IDataReader P3StyleGet();
        int P3StyleSave(string styleXml, string logo, int? logoId, string logoNavUrl, int? iosLogoId, 
            string iosLogoShortName, int? faviconId, int loggedInUserId);

        #endregion

        #region App Source Version
        IDataReader AppCategoryGet();
        IDataReader AppSourceVersionCurrent(string source_type);
        int AppSourceVersionSet(ISourceVersion version);
        #endregion

        #region School Status
        IDataReader SchoolStatusGet();
        int SchoolStatusSave(ISchoolStatus status);
        #endregion

        #region Broswers
        IDataReader BrowsersGet(string os);
        IDataReader BrowsersRecommendedGet(string os);
        /// <summary>
        /// The lookup is keyed by os, browser name and an integer majorVersion only.
        /// </summary>
        IDataReader BrowserLookup(string os, string browserName, int majorVersion);
        #endregion
    }
}
