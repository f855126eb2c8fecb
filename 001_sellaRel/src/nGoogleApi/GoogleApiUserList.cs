/*
 * Lists the users of a domain by following page tokens, collecting them in a GoogleApiUserList
 * that is also the JSON shape of one page. UserList mirrors the group listing: it resets the
 * caller's list and requests each page from GoogleApiUser.UserUrl with the access token. For each
 * page it checks the kind, logs an INFO audit entry and appends the users. It stops on the last
 * page, at the verify limit or at the 500-request cap. The static overload turns the result into
 * primary emails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Newtonsoft.Json;

namespace sellaRel.nGoogleApi
{
    public class GoogleApiUserList
    {
        /// <summary>
        /// Expected kind of a user list page; any other kind ends paging with Fail.
        /// </summary>
        [JsonIgnore]
        public static string UsersKind
        {
            get { return "admin#directory#users"; }
        }
        public string kind { get; set; }
        public string nextPageToken { get; set; }
        public List<GoogleApiUser> users { get; set; }

        public GoogleApiUserList()
        {
            users = new List<GoogleApiUser>();
        }

        public static GoogleApiAuth.GoogleApiResult UserList(ref GoogleApiAuth gapi, string googleDomain, bool verifyAccess, ref GoogleApiUserList list)
        {
            var cls = "UserList";
            var gr = googleDomain;
            var rq = gr;
            // This runs outside the try, so a null list throws to the caller; earlier results are
            // discarded.
            list.nextPageToken = null;
            list.users = new List<GoogleApiUser>();
            var rt = GoogleApiAuth.GoogleApiResult.Fail;
            try
            {
                var loops = 1;
                var again = true;
                while (again)
                {
                    again = false;
                    var url = GoogleApiUser.UserUrl;
                    url = url + "?access_token=" + gapi.AccessToken;
                    url = url + "&domain=" + googleDomain;
                    // In verify mode one user is requested and paging stops after the first page,
                    // which is enough to show whether the token can read the domain's users.
                    if (verifyAccess) { url = url + "&maxResults=1"; }
                    if (list.nextPageToken != null && list.nextPageToken.Length > 0) { url = url + "&pageToken=" + list.nextPageToken; }
                    var req = (HttpWebRequest)WebFactory.GetWeb().Create(url);
                    req.Method = "GET";
                    var resp = (HttpWebResponse)req.GetResponse();
                    if (resp.StatusCode == HttpStatusCode.OK)
                    {
                        var gulist = JsonConvert.DeserializeObject<GoogleApiUserList>(new StreamReader(resp.GetResponseStream()).ReadToEnd());
                        if (gulist.kind != null && gulist.kind == UsersKind)
                        {
                            // The token shown is the one sent with this request, and it is null on
                            // the first page.
                            gapi.AuditLog(cls, true, rq, "INFO: loop=" + loops.ToString() + " count=" + gulist.users.Count.ToString() + " token=" + ((list.nextPageToken != null && list.nextPageToken.Length > 0) ? list.nextPageToken : "null"));
                            list.kind = gulist.kind;
                            for (var i = 0; i < gulist.users.Count; i++)
                                list.users.Add(gulist.users[i]);
                            if (gulist.nextPageToken != null && gulist.nextPageToken.Length > 0 && !verifyAccess)
                            {
                                list.nextPageToken = gulist.nextPageToken;
                                loops++;
                                // loops reaches 501 after page 500; no further request is made and
                                // rt stays Fail, even though list holds those pages.
                                if (loops <= 500) again = true; // page loop limit
                            }
                            else
                            {
                                // Reached on the final page, or right after the first page in
                                // verify mode.
                                rt = GoogleApiAuth.GoogleApiResult.Success;
                            }
                        }
                    }
                    else
                    {
                        gapi.AuditLog(cls, false, rq, ((int)resp.StatusCode).ToString() + " " + resp.StatusDescription);
                    }
                }
            }
            catch (WebException wex)
            {
                return gapi.HandleWebException(cls, rq, wex); // catch any web errors and handle them here
            }
            catch (Exception ex)
            {
                return gapi.HandleException(cls, rq, ex); // catch any other type of error here
            }
            return rt;
        }

        public static List<string> UserList(GoogleApiUserList list)
        {
            // return an email only list of the users in the list
            var eList = new List<string>();
            // A null list or null users gives an empty list; each user contributes primaryEmail,
            // in list order.
            if (list != null)
            {
                if (list.users != null)
                {
                    for (var i = 0; i < list.users.Count; i++)
                        eList.Add(list.users[i].primaryEmail);
                }
            }
            return eList;
        }
    }
}
