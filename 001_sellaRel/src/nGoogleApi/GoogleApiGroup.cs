/*
 * Creates and deletes a single directory group through the groups endpoint, and also serves as the
 * JSON shape of a group resource that is sent and received. Both calls build the URL from GroupUrl
 * with the caller's access token in the query string, send the request, and report Success or
 * Fail. The GoogleApiAuth passed by ref receives an audit entry for each outcome the code reaches.
 * Web errors and other exceptions are handed to that same object, and its return value becomes the
 * result.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace sellaRel.nGoogleApi
{
    public class GoogleApiGroup
    {
        /// <summary>
        /// Expected kind of a single group resource. A create reply is accepted only when its kind
        /// equals this, and LocateGroupForSection uses the same check.
        /// </summary>
        [JsonIgnore]
        public static string GroupKind
        {
            get { return "admin#directory#group"; }
        }

        [JsonIgnore]
        public static string GroupUrl
        {
            get { return "https://www.googleapis.com/admin/directory/v1/groups"; }
        }

        /// <summary>
        /// The lower-case names match the JSON field names, because the serializer writes them
        /// exactly as declared in the request body.
        /// </summary>
        public string kind { get; set; }
        public string id { get; set; }
        public string email { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public int directMembersCount { get; set; }
        public bool adminCreated { get; set; }

        public static GoogleApiAuth.GoogleApiResult CreateGroup(ref GoogleApiAuth gapi, string googleDomain, string groupId, string groupName, string groupDescription, ref GoogleApiGroup group)
        {
            var cls = "CreateGroup";
            // The group address is groupId and googleDomain joined with @. The same string is the
            // request text in every audit entry and error report.
            var gr = groupId + "@" + googleDomain;
            var rq = gr;
            var rt = GoogleApiAuth.GoogleApiResult.Fail;
            try
            {
                // Only email, name and description are set. With nulls ignored, kind and id are
                // left out of the body, but directMembersCount and adminCreated are value types
                // and are still sent as 0 and false.
                var g = new GoogleApiGroup { email = gr, name = groupName, description = groupDescription };
                var reqBody = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(g, Formatting.None, new JsonSerializerSettings {NullValueHandling = NullValueHandling.Ignore}));
                var req = (HttpWebRequest)WebFactory.GetWeb().Create(GroupUrl + "?access_token=" + gapi.AccessToken);
                req.Method = "POST";
                // ContentLength is the byte count of the encoded body and must match what is
                // written to the request stream below.
                req.ContentLength = reqBody.Length;
                req.ContentType = "application/json";
                using (var reqWrite = req.GetRequestStream()) { reqWrite.Write(reqBody, 0, reqBody.Length); }
                using (var resp = (HttpWebResponse)req.GetResponse())
                // GetResponse throws WebException for error statuses, so those reach
                // HandleWebException; this else branch only sees other non-200 statuses.
                if (resp.StatusCode == HttpStatusCode.OK)
                {
                    // The ref group takes the parsed reply even when the kind check below fails.
                    // In that case the result stays Fail and no audit entry is written.
                    group = JsonConvert.DeserializeObject<GoogleApiGroup>(new StreamReader(resp.GetResponseStream()).ReadToEnd());
                    if (group != null && group.kind == GroupKind)
                    {
                        gapi.AuditLog(cls, true, rq, null);
                        rt = GoogleApiAuth.GoogleApiResult.Success;
                    }
                }
                else
                {
                    gapi.AuditLog(cls, false, rq, ((int)resp.StatusCode).ToString()+" "+resp.StatusDescription);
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

        public static GoogleApiAuth.GoogleApiResult DeleteGroup(ref GoogleApiAuth gapi, string groupEmail)
        {
            var cls = "DeleteGroup";
            var gr = groupEmail;
            var rq = gr;
            var rt = GoogleApiAuth.GoogleApiResult.Fail;
            try
            {
                // groupEmail goes into the path as given, so it must be the full group address,
                // not the bare id that CreateGroup joins with the domain.
                var req = (HttpWebRequest)WebFactory.GetWeb().Create(GroupUrl + "/" + gr + "?access_token=" + gapi.AccessToken);
                req.Method = "DELETE";
                using (var resp = (HttpWebResponse) req.GetResponse())
                // Both 200 and 204 count as a successful delete and are logged the same way.
                if (resp.StatusCode == HttpStatusCode.OK)
                {
                    gapi.AuditLog(cls, true, rq, null);
                    rt = GoogleApiAuth.GoogleApiResult.Success;
                }
                else if (resp.StatusCode == HttpStatusCode.NoContent)
                {
                    gapi.AuditLog(cls, true, rq, null);
                    rt = GoogleApiAuth.GoogleApiResult.Success;
                }
                else
                {
                    gapi.AuditLog(cls, false, rq, ((int)resp.StatusCode).ToString()+" "+resp.StatusDescription);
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
    }
}
