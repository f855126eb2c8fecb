/*
 * Fetches every group of a domain page by page and keeps the combined result in a
 * GoogleApiGroupList, which is also the JSON shape of one page. GroupList loops on nextPageToken,
 * appending each page's groups to the caller's list and writing an INFO audit entry per page. It
 * uses the same Success/Fail and exception handling as the single-group calls. The helpers then
 * search the gathered list for a section's group or flatten it to emails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Newtonsoft.Json;

namespace sellaRel.nGoogleApi
{
    public class GoogleApiGroupList
    {
        /// <summary>
        /// Expected kind of a group list page; a page with any other kind ends paging with Fail,
        /// and any pages already gathered stay in the list.
        /// </summary>
        [JsonIgnore]
        public static string GroupsKind
        {
            get { return "admin#directory#groups"; }
        }
        public string kind { get; set; }
        public string nextPageToken { get; set; }
        public List<GoogleApiGroup> groups { get; set; }

        /// <summary>
        /// Starts with an empty list so callers and the helpers can read groups without a null
        /// check.
        /// </summary>
        public GoogleApiGroupList()
        {
            groups = new List<GoogleApiGroup>();
        }

        public static GoogleApiAuth.GoogleApiResult GroupList(ref GoogleApiAuth gapi, string googleDomain, bool verifyAccess, ref GoogleApiGroupList list)
        {
            var cls = "GroupList";
            var gr = googleDomain;
            var rq = gr;
            // This reset runs before the try, so list must be non-null: a null list throws to the
            // caller instead of going through HandleException. Groups from any earlier call are
            // dropped.
            list.nextPageToken = null;
            list.groups = new List<GoogleApiGroup>();
            var rt = GoogleApiAuth.GoogleApiResult.Fail;
            try
            {
                var loops = 1;
                var again = true;
                while (again)
                {
                    again = false;
                    var url = GoogleApiGroup.GroupUrl;
                    url = url + "?access_token=" + gapi.AccessToken;
                    url = url + "&domain=" + googleDomain;
                    // verifyAccess asks for one group only and, further down, stops after the
                    // first page, so a single small request shows whether the token can list the
                    // domain.
                    if (verifyAccess) { url = url + "&maxResults=1"; }
                    // From the second request on, the token saved from the previous page selects
                    // the next page.
                    if (list.nextPageToken != null && list.nextPageToken.Length > 0) { url = url + "&pageToken=" + list.nextPageToken; }
                    var req = (HttpWebRequest)WebFactory.GetWeb().Create(url);
                    req.Method = "GET";
                    using (var resp = (HttpWebResponse)req.GetResponse())
                    if (resp.StatusCode == HttpStatusCode.OK)
                    {
                        string body;
                        using (var sr = new StreamReader(resp.GetResponseStream())) { body = sr.ReadToEnd(); }
                        var gglist = JsonConvert.DeserializeObject<GoogleApiGroupList>(body);
                        if (gglist.kind != null && gglist.kind == GroupsKind)
                        {
                            // The logged token is the one sent with this request, so the first
                            // page always logs null.
                            gapi.AuditLog(cls, true, rq, "INFO: loop=" + loops.ToString() + " count=" + gglist.groups.Count.ToString() + " token=" + ((list.nextPageToken != null && list.nextPageToken.Length > 0) ? list.nextPageToken : "null"));
                            list.kind = gglist.kind;
                            for (var i = 0; i < gglist.groups.Count; i++)
                                list.groups.Add(gglist.groups[i]);
                            if (gglist.nextPageToken != null && gglist.nextPageToken.Length > 0 && !verifyAccess)
                            {
                                list.nextPageToken = gglist.nextPageToken;
                                loops++;
                                // loops counts requests. After page 500 it becomes 501, no further
                                // request is made and rt stays Fail, although the 500 pages
                                // already gathered remain in list.
                                if (loops <= 500) again = true; // page loop limit
                            }
                            else
                            {
                                // Success is reached only on a page without a token, or after the
                                // first page in verify mode. list.nextPageToken still holds the
                                // token of the final request, or null when only one page was
                                // fetched.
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

        public string LocateGroupForSection(string sectionId)
        {
            // search the list of groups for a group with a matching sectionId token
            string grEmail = null;
            // Picks the first group, in list order, whose email contains sectionId anywhere in it;
            // sectionId must not be null.
            var gr = groups.Find(group => group.email.Contains(sectionId));
            // A match is returned only when its kind is the single-group kind; otherwise the
            // result is null, as it is when nothing matches.
            if (gr != null && gr.kind == GoogleApiGroup.GroupKind)
            { grEmail = gr.email; }
            return grEmail;
        }

        public static List<string> GroupList(GoogleApiGroupList list)
        {
            // return an email only list of the groups in the list
            var eList = new List<string>();
            // A null list or null groups yields an empty list; the emails keep the order of
            // groups.
            if (list != null)
            {
                if (list.groups != null)
                {
                    for (var i = 0; i < list.groups.Count; i++)
                        eList.Add(list.groups[i].email);
                }
            }
            return eList;
        }
    }
}
