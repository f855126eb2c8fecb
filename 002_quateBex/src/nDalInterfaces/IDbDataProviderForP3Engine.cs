/*
 * Declares the startup reads for users and the school. Task loads, API routes and personas each
 * come in two forms, one for ordinary users and one for Wh users. Further calls cover user and
 * school parameters, culture and time zone, styles, app source versions, school status and browser
 * lookups. The writes return ints.
 */
using System.Data;

using quateBex.nBusObjInterfaces.nP3Engine;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForP3Engine
    {
        IDataReader P3MasterTaskLoad(int user_id, int? navloc);

        IDataReader P3MasterTaskLoadForWhUser(int user_id, int? navloc);

        /// <summary>
        /// Looks up status by a token string rather than by user id.
        /// </summary>
        IDataReader P3UserStatus(string token);

        IDataReader GetApiRoutesForUser(int user_id);
        IDataReader GetApiRoutesForWhUser(int user_id);

        IDataReader GetUserParamP3(int userId, int masterUserId);

        IDataReader GetSchoolParamP3();

        IDataReader GetSchoolCulture();

        int SetSchoolCulture(int loggedInUserId, int culture, int hoursFromServer, string timezone, string bbSiteID);

        IDataReader GetPersonasForUser(int user_id);
        IDataReader GetPersonasForWhUser(int user_id);

        IDataReader GetTaskFavorites(int user_id);

        IDataReader GetParentChildren(int user_id);

        IDataReader P3StyleGet();
        int P3StyleSave(string styleXml, string logo, int? logoId, string logoNavUrl, int? iosLogoId, string iosLogoShortName, int? faviconId, int loggedInUserId);

        IDataReader AppCategoryGet();

        IDataReader AppSourceVersionCurrent(string source_type);

        int AppSourceVersionSet(ISourceVersion version);

        IDataReader SchoolStatusGet();

        int SchoolStatusSave(ISchoolStatus status);

        IDataReader BrowsersGet(string os);

        IDataReader BrowsersRecommendedGet(string os);

        /// <summary>
        /// Matches on os, browser name and a major version given as an int, so callers parse the
        /// version before calling.
        /// </summary>
        IDataReader BrowserLookup(string os, string browserName, int majorVersion);

        int SetSchoolCulture(int loggedInUserId, int culture, int hoursFromServer, string timezone);
    }
}
