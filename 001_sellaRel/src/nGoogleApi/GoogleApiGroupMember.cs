/*
 * Adds a member to a directory group and removes one, and also serves as the JSON shape of a
 * member resource. The create call normalises role and type, posts the member, and accepts the
 * reply only if its kind is the member kind. The delete call treats 200 and 204 alike. Both log to
 * the GoogleApiAuth passed by ref, with the group and member in brackets as the request text, and
 * hand web and other exceptions to it for the returned result.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace sellaRel.nGoogleApi
{
    public class GoogleApiGroupMember
    {
        /// <summary>
        /// Expected kind of a member resource. It is also sent in the create body and checked on
        /// the reply.
        /// </summary>
        [JsonIgnore]
        public static string MemberKind
        {
            get { return "admin#directory#member"; }
        }
        /// <summary>
        /// CreateGroupMember compares role and type case-sensitively against these constants, so
        /// only these exact strings survive normalisation.
        /// </summary>
        [JsonIgnore]
        public static string RoleMember
        {
            get { return "MEMBER"; }
        }

        [JsonIgnore]
        public static string RoleOwner
        {
            get { return "OWNER"; }
        }

        [JsonIgnore]
        public static string TypeUser
        {
            get { return "USER"; }
        }

        [JsonIgnore]
        public static string TypeGroup
        {
            get { return "GROUP"; }
        }

        public string kind { get; set; }
        public string id { get; set; }
        public string email { get; set; }
        public string role { get; set; }
        public string type { get; set; }

        public static GoogleApiAuth.GoogleApiResult CreateGroupMember(ref GoogleApiAuth gapi, string googleDomain, string groupEmail, string memberName, string memberRole, string memberType, ref GoogleApiGroupMember member)
        {
            var cls = "CreateGroupMember";
            var gr = groupEmail;
            // The member address is always memberName plus the domain, also when memberType is
            // GROUP.
            var em = memberName + "@" + googleDomain;
            // Any role other than exactly OWNER becomes MEMBER, and any type other than GROUP
            // becomes USER. For example, a role of owner in lower case, or null, is sent as
            // MEMBER.
            if (memberRole != RoleOwner) { memberRole = RoleMember; }
            if (memberType != TypeGroup) { memberType = TypeUser; }
            // Request text for the audit log, shaped as group[member][role] with the normalised
            // role.
            var rq = gr + "[" + em + "][" + memberRole + "]";
            var rt = GoogleApiAuth.GoogleApiResult.Fail;
            try
            {
                // id is null and is left out of the body by the serializer settings; kind, email,
                // role and type are sent.
                var m = new GoogleApiGroupMember { kind = MemberKind, email = em, role = memberRole, type = memberType };
                var reqBody = Encoding.ASCII.GetBytes(JsonConvert.SerializeObject(m, Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }));
                var req = (HttpWebRequest)WebFactory.GetWeb().Create(GoogleApiGroup.GroupUrl + "/" + gr + "/members?access_token=" + gapi.AccessToken);
                req.Method = "POST";
                req.ContentLength = reqBody.Length;
                req.ContentType = "application/json";
                using (var reqWrite = req.GetRequestStream()) { reqWrite.Write(reqBody, 0, reqBody.Length); }
                using (var resp = (HttpWebResponse)req.GetResponse())
                if (resp.StatusCode == HttpStatusCode.OK)
                {
                    // The ref member takes the parsed reply even when the kind check fails, and
                    // the result then stays Fail.
                    using (var sr = new StreamReader(resp.GetResponseStream())) { member = JsonConvert.DeserializeObject<GoogleApiGroupMember>(sr.ReadToEnd()); }
                    if (member != null && member.kind == MemberKind)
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

        public static GoogleApiAuth.GoogleApiResult DeleteGroupMember(ref GoogleApiAuth gapi, string groupEmail, string memberEmail)
        {
            var cls = "DeleteGroupMember";
            var gr = groupEmail;
            // Unlike creation, memberEmail is used as the full address in the path; no domain is
            // added.
            var em = memberEmail;
            var rq = gr + "[" + em + "]";
            var rt = GoogleApiAuth.GoogleApiResult.Fail;
            try
            {
                var req = (HttpWebRequest)WebFactory.GetWeb().Create(GoogleApiGroup.GroupUrl + "/" + gr + "/members/" + em + "?access_token=" + gapi.AccessToken);
                req.Method = "DELETE";
                using (var resp = (HttpWebResponse)req.GetResponse())
                // 200 and 204 both count as success and are logged identically.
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
