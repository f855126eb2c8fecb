/*
 * Reads all owners and members of one directory group, following page tokens, into a
 * GoogleApiGroupMemberList that also matches the JSON shape of one page. Each page is checked by
 * kind, logged as an INFO audit entry and appended to the caller's list. Paging, the 500-request
 * cap and exception handling work as in the group and user listings. There is no verify mode, so
 * every page is always fetched. A static helper flattens the result to member emails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Newtonsoft.Json;

namespace sellaRel.nGoogleApi
{
    public class GoogleApiGroupMemberList
    {
        /// <summary>
        /// Expected kind of a member list page; any other kind stops paging with Fail.
        /// </summary>
        [JsonIgnore]
        public static string MembersKind
        {
            get { return "admin#directory#members"; }
        }
        public string kind { get; set; }
        public string nextPageToken { get; set; }
        public List<GoogleApiGroupMember> members { get; set; }

        public GoogleApiGroupMemberList()
        {
            members = new List<GoogleApiGroupMember>();
        }

        public static GoogleApiAuth.GoogleApiResult GroupMemberList(ref GoogleApiAuth gapi, string groupEmail, ref GoogleApiGroupMemberList list)
        {
            var cls = "GroupMemberList";
            var gr = groupEmail;
            var rq = gr;
            // This runs before the try, so list must be non-null, and any members from an earlier
            // call are dropped.
            list.nextPageToken = null;
            list.members = new List<GoogleApiGroupMember>();
            var rt = GoogleApiAuth.GoogleApiResult.Fail;
            try
            {
                var loops = 1;
                var again = true;
                while (again)
                {
                    again = false;
                    var url = GoogleApiGroup.GroupUrl + "/" + gr + "/members";
                    url = url + "?access_token=" + gapi.AccessToken;
                    // Only the OWNER and MEMBER roles are requested from the service.
                    url = url + "&roles=OWNER,MEMBER";
                    if (list.nextPageToken != null && list.nextPageToken.Length > 0) { url = url + "&pageToken=" + list.nextPageToken; }
                    var req = (HttpWebRequest)WebFactory.GetWeb().Create(url);
                    req.Method = "GET";
                    using (var resp = (HttpWebResponse)req.GetResponse())
                    {
                    if (resp.StatusCode == HttpStatusCode.OK)
                    {
                        var gmlist = JsonConvert.DeserializeObject<GoogleApiGroupMemberList>(new StreamReader(resp.GetResponseStream()).ReadToEnd());
                        if (gmlist.kind != null && gmlist.kind == MembersKind)
                        {
                            // The logged token is the one sent with this request, so page one logs
                            // null.
                            gapi.AuditLog(cls, true, rq, "INFO: loop=" + loops.ToString() + " count=" + gmlist.members.Count.ToString() + " token=" + ((list.nextPageToken != null && list.nextPageToken.Length > 0) ? list.nextPageToken : "null"));
                            list.kind = gmlist.kind;
                            for (var i = 0; i < gmlist.members.Count; i++)
                                list.members.Add(gmlist.members[i]);
                            if (gmlist.nextPageToken != null && gmlist.nextPageToken.Length > 0)
                            {
                                list.nextPageToken = gmlist.nextPageToken;
                                loops++;
                                // After page 500, loops is 501, paging stops and rt stays Fail,
                                // while the pages already read are kept in list.
                                if (loops <= 500) again = true; // page loop limit
                            }
                            else
                            {
                                // Success requires reaching a page that carries no token.
                                rt = GoogleApiAuth.GoogleApiResult.Success;
                            }
                        }
                    }
                    else
                    {
                        gapi.AuditLog(cls, false, rq, ((int)resp.StatusCode).ToString()+" "+resp.StatusDescription);
                    }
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

        public static List<string> GroupMemberList(GoogleApiGroupMemberList list)
        {
            // return an email only list of the members in the list
            var eList = new List<string>();
            // A null list or null members gives an empty list; the order follows members.
            if (list != null)
            {
                if (list.members != null)
                {
                    for (var i = 0; i < list.members.Count; i++)
                        eList.Add(list.members[i].email);
                }
            }
            return eList;
        }
    }
}
