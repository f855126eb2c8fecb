/*
 * Calls the hosted directory's user REST endpoint to check, create, re-password and delete
 * accounts. Each static method builds an address from a user name and a domain, sends one HTTP
 * request with gapi's access token in the query string, and turns the reply into a
 * GoogleApiResult. Request bodies are GoogleApiUser objects serialized with null values dropped,
 * so only the fields a method sets are sent, and replies are read back into the same class. Every
 * method starts at Fail and moves to Success only on an expected status and body. Outcomes are
 * written through gapi.AuditLog, and exceptions go to gapi.HandleWebException or HandleException,
 * whose result is returned as it stands.
 */
using System;
using sellaRel.nUserManagement;
using System.Net;
using System.IO;
using Newtonsoft.Json;
using sellaRel.nTools;

namespace sellaRel.nGoogleApi
{
    /// <summary>
    /// The lower-case property names have no JsonProperty attributes, so they are the JSON keys
    /// exactly as written, such as "primaryEmail" and "hashFunction".
    /// </summary>
    public class GoogleApiUser
    {
        /// <summary>
        /// Only filled from replies. The second CreateUser compares it with UserKind to confirm
        /// that the reply is a user resource.
        /// </summary>
        public string kind { get; set; }

        [JsonIgnore]
        public static string UserKind
        {
            get { return "admin#directory#user"; }
        }

        [JsonIgnore]
        public static string UserUrl
        {
            get { return "https://www.googleapis.com/admin/directory/v1/users"; }
        }

        public string id { get; set; }

        /// <summary>
        /// Holds the lower-cased hash of the password rather than the password itself, and
        /// hashFunction tells the service which algorithm produced it.
        /// </summary>
        public string password { get; set; }

        public string hashFunction { get; set; }

        public string primaryEmail { get; set; }

        public GoogleApiUserName name { get; set; }

        /// <summary>
        /// Success needs a 200 reply whose body has primaryEmail set. A successful lookup writes no
        /// audit entry, while a 200 reply without primaryEmail is logged as invalid JSON.
        /// </summary>
        public static GoogleApiAuth.GoogleApiResult UserExists(ref GoogleApiAuth gapi, string googleDomain, User user)
        {
            string function = "UserExists";
            string userEmail = user.user_name + "@" + googleDomain;
            GoogleApiAuth.GoogleApiResult retVal = GoogleApiAuth.GoogleApiResult.Fail;

            try
            {
                // If VerifyApi does not return Success, no request is sent, and the method returns
                // Fail without writing an audit entry itself.
                if (gapi.VerifyApi(GoogleApiAuth.ExpMargin) == GoogleApiAuth.GoogleApiResult.Success)
                {
                    HttpWebRequest wrGetURL;
                    wrGetURL = (HttpWebRequest)WebFactory.GetWeb().Create(UserUrl + "/" + userEmail + "?access_token=" + gapi.AccessToken);
                    wrGetURL.Method = "GET";

                    // HttpWebRequest.GetResponse throws WebException on error statuses such as 404
                    // for an unknown user, so those reach HandleWebException. The else branch only
                    // sees other statuses that do not count as errors.
                    using (HttpWebResponse response = (HttpWebResponse)wrGetURL.GetResponse())
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        var results = JsonConvert.DeserializeObject<GoogleApiUser>(new StreamReader(response.GetResponseStream()).ReadToEnd());
                        if (results.primaryEmail != null)
                        {
                            retVal = GoogleApiAuth.GoogleApiResult.Success;
                        }else{
                            gapi.AuditLog(function, false, userEmail, "invalid JSON in response");
                        }
                    }else{
                        gapi.AuditLog(function, false, userEmail, ((int)response.StatusCode).ToString() + " " + response.StatusDescription);
                    }

                }
            }
            catch (WebException wex)
            {
                return gapi.HandleWebException(function, userEmail, wex);
            }
            catch (Exception ex)
            {
                return gapi.HandleException(function, userEmail, ex);
            }
            return retVal;
        }

        /// <summary>
        /// Changes only the password. Every other property of gapiUser stays null and is dropped by
        /// NullValueHandling.Ignore, so the PATCH body is just
        /// {"password":"...","hashFunction":"SHA-1"}.
        /// </summary>
        public static GoogleApiAuth.GoogleApiResult UpdateUser(ref GoogleApiAuth gapi, string googleDomain, User user, string password)
        {
            string function = "UpdateUser";
            string userEmail = user.user_name + "@" + googleDomain;
            GoogleApiAuth.GoogleApiResult retVal = GoogleApiAuth.GoogleApiResult.Fail;

            try
            {
                if (gapi.VerifyApi(GoogleApiAuth.ExpMargin) == GoogleApiAuth.GoogleApiResult.Success)
                {

                    GoogleApiUser gapiUser = new GoogleApiUser();

                    // Both CreateUser overloads hash and lower-case the password the same way, so
                    // a password set here is stored in the same form as one set at creation.
                    gapiUser.password = cEncryption.GetSHA1Hash(password).ToLower();
                    gapiUser.hashFunction = "SHA-1";

                    var json = JsonConvert.SerializeObject(gapiUser,
                        Newtonsoft.Json.Formatting.None,
                        new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

                    // ContentLength is taken from this byte count, and exactly these bytes are
                    // written to the request stream.
                    var data = System.Text.Encoding.ASCII.GetBytes(json);

                    HttpWebRequest wrGetURL;
                    wrGetURL = (HttpWebRequest)WebFactory.GetWeb().Create(UserUrl + "/" + userEmail + "?access_token=" + gapi.AccessToken);
                    wrGetURL.Method = "PATCH";
                    wrGetURL.ContentLength = data.Length;
                    wrGetURL.ContentType = "application/json";

                    // The body must be written and the stream closed before GetResponse is called.
                    // The using block closes the stream.
                    using (var stream = wrGetURL.GetRequestStream())
                    {
                        stream.Write(data, 0, data.Length);
                    }

                    using (HttpWebResponse response = (HttpWebResponse)wrGetURL.GetResponse())
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        var results = JsonConvert.DeserializeObject<GoogleApiUser>(new StreamReader(response.GetResponseStream()).ReadToEnd());
                        // The audit entry uses the address echoed back by the service, not the one
                        // built here. A 200 reply without primaryEmail leaves Fail and writes no
                        // audit entry.
                        if (results.primaryEmail != null)
                        {
                            gapi.AuditLog(function, true, results.primaryEmail, null);
                            retVal = GoogleApiAuth.GoogleApiResult.Success;
                        }
                    }else{
                        gapi.AuditLog(function, false, userEmail, ((int)response.StatusCode).ToString() + " " + response.StatusDescription);
                    }
                }
            }
            catch (WebException wex)
            {
                return gapi.HandleWebException(function, userEmail, wex);
            }
            catch (Exception ex)
            {
                return gapi.HandleException(function, userEmail, ex);
            }
            return retVal;
        }

        /// <summary>
        /// Creates the account from a User record after VerifyApi succeeds. The given and family
        /// names come from firstname and lastname.
        /// </summary>
        public static GoogleApiAuth.GoogleApiResult CreateUser(ref GoogleApiAuth gapi, string googleDomain, User user, string password)
        {
            string function = "CreateUser";
            string userEmail = user.user_name + "@" + googleDomain;
            GoogleApiAuth.GoogleApiResult retVal = GoogleApiAuth.GoogleApiResult.Fail;

            try
            {
                if (gapi.VerifyApi(GoogleApiAuth.ExpMargin) == GoogleApiAuth.GoogleApiResult.Success)
                {

                    GoogleApiUser gapiUser = new GoogleApiUser();

                    gapiUser.primaryEmail = userEmail;
                    gapiUser.password = cEncryption.GetSHA1Hash(password).ToLower();
                    gapiUser.hashFunction = "SHA-1";
                    gapiUser.name = new GoogleApiUserName() { givenName = user.firstname, familyName = user.lastname };

                    var json = JsonConvert.SerializeObject(gapiUser,
                        Newtonsoft.Json.Formatting.None,
                        new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                    var data = System.Text.Encoding.UTF8.GetBytes(json);

                    HttpWebRequest wrGetURL;
                    // Posted to the collection URL with no address in the path, since the new
                    // account's address travels in the body as primaryEmail.
                    wrGetURL = (HttpWebRequest)WebFactory.GetWeb().Create(UserUrl + "?access_token=" + gapi.AccessToken);
                    wrGetURL.Method = "POST";
                    wrGetURL.ContentLength = data.Length;
                    wrGetURL.ContentType = "application/json";

                    using (var stream = wrGetURL.GetRequestStream())
                    {
                        stream.Write(data, 0, data.Length);
                    }

                    using (HttpWebResponse response = (HttpWebResponse)wrGetURL.GetResponse())
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        var results = JsonConvert.DeserializeObject<GoogleApiUser>(new StreamReader(response.GetResponseStream()).ReadToEnd());
                        if (results.primaryEmail != null)
                        {
                            gapi.AuditLog(function, true, results.primaryEmail, null);
                            retVal = GoogleApiAuth.GoogleApiResult.Success;
                        }
                    }else{
                        gapi.AuditLog(function, false, userEmail, ((int)response.StatusCode).ToString() + " " + response.StatusDescription);
                    }
                }
            }
            catch (WebException wex)
            {
                return gapi.HandleWebException(function, userEmail, wex);
            }
            catch (Exception ex)
            {
				return gapi.HandleException(function, userEmail, ex);
            }
            return retVal;
        }

        /// <summary>
        /// Takes the fields directly and makes no VerifyApi call, so gapi.AccessToken must already
        /// be current. The parsed reply is written to user whenever the status is 200, even if the
        /// kind check below fails. On other statuses, or an exception before parsing, user keeps
        /// the value the caller passed in.
        /// </summary>
        public static GoogleApiAuth.GoogleApiResult CreateUser(
            ref GoogleApiAuth gapi, string googleDomain, string userName, string firstName, string lastName, string password, ref GoogleApiUser user)
        {
            string function = "CreateUser";
            string userEmail = userName + "@" + googleDomain;
            // Every audit entry in this overload uses this locally built address, including on
            // success, unlike the first overload, which logs the echoed primaryEmail.
            string logUser = userEmail;
            GoogleApiAuth.GoogleApiResult retVal = GoogleApiAuth.GoogleApiResult.Fail;

            try {
                GoogleApiUser gapiUser = new GoogleApiUser();
                gapiUser.primaryEmail = userEmail;
                gapiUser.password = cEncryption.GetSHA1Hash(password).ToLower();
                gapiUser.hashFunction = "SHA-1";
                gapiUser.name = new GoogleApiUserName() { givenName = firstName, familyName = lastName };

                var json = JsonConvert.SerializeObject(gapiUser,
                    Formatting.None,
                    new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                var data = System.Text.Encoding.UTF8.GetBytes(json);

                HttpWebRequest wrGetURL;
                wrGetURL = (HttpWebRequest)WebFactory.GetWeb().Create(UserUrl + "?access_token=" + gapi.AccessToken);
                wrGetURL.Method = "POST";
                wrGetURL.ContentLength = data.Length;
                wrGetURL.ContentType = "application/json";

                using (var stream = wrGetURL.GetRequestStream()) {
                    stream.Write(data, 0, data.Length);
                }

                using (HttpWebResponse response = (HttpWebResponse)wrGetURL.GetResponse())
                if (response.StatusCode == HttpStatusCode.OK) {
                    user = JsonConvert.DeserializeObject<GoogleApiUser>(new StreamReader(response.GetResponseStream()).ReadToEnd());
                    // Success here rests on kind equalling UserKind rather than on primaryEmail. A
                    // null body, or a body with a different kind, leaves Fail with no audit entry.
                    if (user != null && user.kind == UserKind) {
                        gapi.AuditLog(function, true, logUser, null);
                        retVal = GoogleApiAuth.GoogleApiResult.Success;
                    }
                } else {
                    gapi.AuditLog(function, false, logUser, ((int)response.StatusCode).ToString() + " " + response.StatusDescription);
                }
            }  catch (WebException wex)  {
                return gapi.HandleWebException(function, logUser, wex);
            }  catch (Exception ex)  {
                return gapi.HandleException(function, logUser, ex);
            }
            return retVal;
        }

        /// <summary>
        /// Like the second CreateUser, this sends the request without calling VerifyApi first. A
        /// 200 or a 204 reply both count as a successful delete and are logged the same way.
        /// </summary>
        public static GoogleApiAuth.GoogleApiResult DeleteUser(
            ref GoogleApiAuth gapi, string googleDomain, string userName)
        {
            string function = "DeleteUser";
            string userEmail = userName + "@" + googleDomain;
            string logUser = userEmail;
            GoogleApiAuth.GoogleApiResult retVal = GoogleApiAuth.GoogleApiResult.Fail;
            try {
                HttpWebRequest wrGetURL;
                // A DELETE carries no body, so no ContentLength, content type or request stream is
                // set.
                wrGetURL = (HttpWebRequest)WebFactory.GetWeb().Create(UserUrl + "/" + userEmail + "?access_token=" + gapi.AccessToken);
                wrGetURL.Method = "DELETE";

                using (HttpWebResponse response = (HttpWebResponse)wrGetURL.GetResponse())
                if (response.StatusCode == HttpStatusCode.OK) {
                    gapi.AuditLog(function, true, logUser, null);
                    retVal = GoogleApiAuth.GoogleApiResult.Success;
                } else if (response.StatusCode == HttpStatusCode.NoContent) {
                        gapi.AuditLog(function, true, logUser, null);
                        retVal = GoogleApiAuth.GoogleApiResult.Success;
                } else {
                    gapi.AuditLog(function, false, logUser, ((int)response.StatusCode).ToString() + " " + response.StatusDescription);
                }
            }  catch (WebException wex)  {
                return gapi.HandleWebException(function, logUser, wex);
            }  catch (Exception ex)  {
                return gapi.HandleException(function, logUser, ex);
            }
            return retVal;
        }
    }

    /// <summary>
    /// Serialized as the nested "name" object of a new user. A null givenName or familyName is left
    /// out of the JSON by the NullValueHandling.Ignore settings.
    /// </summary>
    public class GoogleApiUserName 
    {
        public string givenName { get; set; }
        public string familyName { get; set; }
    }
}
