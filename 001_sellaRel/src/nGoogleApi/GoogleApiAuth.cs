/*
 * GoogleApiAuthSettingsGet or GoogleDriveSettingsGet builds an instance from the school's vendor
 * record and stored parameters. The Status field, an Int32 holding a GoogleApiStatus, is the
 * shared state that every later step reads and overwrites. The consent link carries an encoded
 * state token. GoogleApiAuthHandleResponse decodes that token to recover the mode and redirect
 * host, and CodeExchangeRequestSubmit then posts the code to the token endpoint named in the
 * discovery document. InitializeSso and InitializeGroupSync load settings only while Status is
 * NotLoaded, and VerifyApi then renews the access token when it falls inside a margin of expiry.
 * Tokens are written back as a params XML built by BuildParameterXml, with the expiry kept as
 * whole seconds from a fixed base instant, and each step ends with AuditLog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Xml;

using quateBex;

using Newtonsoft.Json;

namespace sellaRel.nGoogleApi
{
    /// <summary>
    /// Only DataMember properties belong to the data contract. Log is JsonIgnore, so it keeps the
    /// constructor default of true when an instance is rebuilt from JSON.
    /// </summary>
    [DataContract]
    public class GoogleApiAuth : BaseObj, quateBex.nBusObjInterfaces.nGoogleApi.IGoogleApiAuth
    {
        /// <summary>
        /// Mode value that selects the SSO integration. It is compared by exact, case-sensitive
        /// equality here and against the decoded state token, and any other mode falls to the group
        /// integration.
        /// </summary>
        [JsonIgnore]
        public static String SSO { get { return "sso"; } }
        /// <summary>
        /// Mode value passed by InitializeGroupSync. It matters only by not being the SSO string,
        /// since every non-SSO mode is treated as the group integration.
        /// </summary>
        [JsonIgnore]
        public static String Group { get { return "group"; } }

        /// <summary>
        /// Seconds of head start used by InitializeSso. AccessTokenIsExpiring treats a token that
        /// expires within 300 seconds (five minutes) of now as already expiring, so it gets renewed
        /// early.
        /// </summary>
        [JsonIgnore]
        public static Int32 ExpMargin { get { return 300; } }

        /// <summary>
        /// Fetched again on every authorization or token URL lookup. The endpoints read from it
        /// take precedence over the two defaults below, which are used only when the document lacks
        /// the key or gives an empty value.
        /// </summary>
        [JsonIgnore]
        public static String DiscoveryUrl { get { return "https://accounts.google.com/.well-known/openid-configuration"; } }
        [JsonIgnore]
        public static String DefaultTokenUrl { get { return "https://accounts.google.com/o/oauth2/v3/token"; } }
        [JsonIgnore]
        public static String DefaultAuthorizationUrl { get { return "https://accounts.google.com/o/oauth2/auth"; } }

        /// <summary>
        /// The numbers are the param_id values of stored vendor parameters. The loaders switch on
        /// them when reading, and BuildParameterXml writes them back as decimal text, so they must
        /// stay equal to the stored ids.
        /// </summary>
        public enum GoogleApiParameters
        {
            ClientId = 15
            , ClientSecret = 123
            , ApiKey = 122
            , RefreshToken = 124
            , AccessToken = 125
            , AccessTokenExp = 126
        }

        /// <summary>
        /// Outcome of the verification calls: NotEnabled when the settings are unloaded or
        /// disabled, and Fail for a token that is still expiring after renewal or for any caught
        /// exception.
        /// </summary>
        public enum GoogleApiResult
        {
            NotEnabled
            , Success
            , Fail
        }

        /// <summary>
        /// Stored in Status as an Int32. Member names go to the audit log through ToString, so
        /// renaming a member changes the logged text.
        /// </summary>
        public enum GoogleApiStatus
        {
            Cancel = 0
            , Success = 1
            , AlreadyAuthenticated = 2
            , NotLoaded = 3

            , GoogleFail = 4
            , StateTokenFail = 5
            , VendorMissing = 6
            , ParmsMissing = 7
            , AuthUrlMissing = 8

            , IntegrationDisabled = 9
            , ClientIdMissing = 10
            , ClientSecretMissing = 11
            , OneTimeCodeMissing = 12

            , RefreshTokenFail = 13
            , RefreshTokenMissing = 14

            , AccessTokenFail = 15
            , AccessTokenMissing = 16
            , AccessTokenExpMissing = 17

            , DomainAccessError = 18
        }

        #region Property Members

        /// <summary>
        /// VendorId and IntegrationType together select the stored vendor record. They also decide
        /// which parameters BuildParameterXml writes and which branch UpdateObject and
        /// VerifyDomainAccess take.
        /// </summary>
        [DataMember] public Int32       VendorId { get; set; }
        [DataMember] public Int32   IntegrationType { get; set; }
        [DataMember] public String              Name { get; set; }
        /// <summary>
        /// Turned on only after the vendor is confirmed enabled and the needed credentials are
        /// present. While it is false, AccessTokenIsExpiring reports every token as expiring.
        /// </summary>
        [DataMember] public bool           EnabledInd { get; set; }

        /// <summary>
        /// Trimmed when loaded, so a value made only of spaces counts as missing in the enabled
        /// checks.
        /// </summary>
        [DataMember] public String             ClientId { get; set; }
        [DataMember] public String         ClientSecret { get; set; }
        /// <summary>
        /// Null until loaded. The loaders set an empty string when the stored parameter has no
        /// value, and BuildParameterXml writes null or empty as an empty param_data.
        /// </summary>
        [DataMember] public String         RefreshToken { get; set; }
        [DataMember] public String          AccessToken { get; set; }
        /// <summary>
        /// Compared with the current UTC time, cut to whole seconds, in AccessTokenIsExpiring, and
        /// stored as seconds from a base instant. The constructor default sits at that base, so an
        /// unloaded instance always counts as expiring.
        /// </summary>
        [DataMember] public DateTime    AccessTokenExpUtc { get; set; }
        [DataMember] public String               ApiKey { get; set; }
        /// <summary>
        /// Reused for two URLs: the full consent link built in GoogleApiAuthSettingsGet, and the
        /// token endpoint that RenewAccessToken and CodeExchangeRequestSubmit overwrite it with.
        /// </summary>
        [DataMember] public String              AuthUrl { get; set; }

        /// <summary>
        /// Free text that goes with Status, such as a Google error, an HTTP status with the
        /// exception text, or the list of domains that failed verification. It is passed as the
        /// second detail to AuditLog.
        /// </summary>
        [DataMember] public String              Message { get; set; }
        [DataMember] public Int32                Status { get; set; }

        /// <summary>
        /// Chooses the database provider for audit entries. AuditLog writes nothing while this is
        /// zero or negative.
        /// </summary>
        [DataMember] public Int32              SchoolId { get; set; }
        [DataMember] public Int32                UserId { get; set; }
        [JsonIgnore] public Boolean                 Log { get; set; }

        #endregion Property Members

        /// <summary>
        /// These defaults make a new instance unloaded (Status NotLoaded), disabled and holding an
        /// expiring token. InitializeSso and InitializeGroupSync test that state to decide whether
        /// to load settings.
        /// </summary>
        public GoogleApiAuth()
        {
            VendorId = 0;
            IntegrationType = 0;
            Name = "Google Integration";
            EnabledInd = false;

            ClientId = "";
            ClientSecret = "";
            RefreshToken = null;
            AccessToken = null;
            AccessTokenExpUtc = new DateTime(2010, 1, 1).ToUniversalTime();
            ApiKey = "";
            AuthUrl = "";

            Message = "";
            Status = (Int32)GoogleApiStatus.NotLoaded;

            Log = true;
        }

        /// <summary>
        /// Builds the Google Drive settings from the school's vendor record and parameters. Status
        /// is never changed here and stays NotLoaded. With no vendor record or a null parameter
        /// list, the defaults come back, so EnabledInd is false and ClientId and ApiKey are empty.
        /// </summary>
        public static GoogleApiAuth GoogleDriveSettingsGet(Int32 schoolId, Int32 userId, Boolean adminScreen)
        {
            GoogleApiAuth gapi = new GoogleApiAuth();

            gapi.SchoolId = schoolId;
            gapi.UserId = userId;
            // The Drive vendor and type also make BuildParameterXml and UpdateObject take their
            // Drive branches for this instance.
            gapi.VendorId = (Int32)clEnum.cEnum.IntgVendor.GoogleDrive;
            gapi.IntegrationType = (Int32)clEnum.cEnum.IntgIntegrationType.GoogleDrive;

            sellaRel.nAuthorization.Vendor vendorStg = sellaRel.nAuthorization.Vendor.IntgVenderInfoSchoolGet(schoolId
                , (clEnum.cEnum.IntgVendor)gapi.VendorId, (clEnum.cEnum.IntgIntegrationType)gapi.IntegrationType);

            if (vendorStg != null)
            {
                IDataReader dr = null;
                cList<sellaRel.nSchoolInfo.VendorParameter> vpList = null;

                // Reads the Drive parameters straight from the school's provider. Ids other than
                // ClientId and ApiKey fall through the switch below and are ignored.
                dr = (DbProviderFactory.GetDbProvider(schoolId) as quateBex.nDalInterfaces.IDbDataProviderForSchoolInfo)
                    .VendorParametersGet(gapi.VendorId
                        , (clEnum.cEnum.IntgIntegrationType) gapi.IntegrationType
                        , (clEnum.cEnum.IntgParam) Int32.MinValue, false);

                vpList = cCBO.FillList<sellaRel.nSchoolInfo.VendorParameter>(dr);

                if (vpList != null)
                {
                    foreach (sellaRel.nSchoolInfo.VendorParameter vp in vpList)
                    {
                        switch ((GoogleApiParameters)vp.param_id)
                        {
                            case GoogleApiParameters.ClientId:
                                // A null stored value becomes empty, and surrounding whitespace is
                                // removed, so a value of only spaces counts as missing in the
                                // enabled check.
                                gapi.ClientId = vp.internal_value != null ? vp.internal_value : "";
                                gapi.ClientId = gapi.ClientId.Trim();
                                break;

                            case GoogleApiParameters.ApiKey:
                                gapi.ApiKey = vp.internal_value != null ? vp.internal_value : "";
                                gapi.ApiKey = gapi.ApiKey.Trim();
                                break;
                        }
                    }

                    // Admin callers get the stored switch unchanged even when credentials are
                    // incomplete. Everyone else gets enabled only when the switch is on and both
                    // ClientId and ApiKey are non-empty.
                    if (adminScreen)
                    {
                        gapi.EnabledInd = vendorStg.enabled_ind;
                    }
                    else
                    {
                        gapi.EnabledInd = (vendorStg.enabled_ind == true && gapi.ClientId.Length > 0 && gapi.ApiKey.Length > 0);

                        // A disabled result blanks both values, so non-admin callers never receive
                        // a partial credential set.
                        if (gapi.EnabledInd == false)
                        {
                            gapi.ClientId = "";
                            gapi.ApiKey = "";
                        }
                    }
                }
            }

            return gapi;
        }

        /// <summary>
        /// Loads the SSO or group settings and, when a redirect host is given, builds the consent
        /// link. Status ends as VendorMissing, as ParmsMissing (set by the loader, which then
        /// returns false), as the first disabled or missing-credential code in the chain below, or
        /// as Success. Example: an enabled vendor with a client id but an empty secret gives
        /// ClientSecretMissing, EnabledInd false and no AuthUrl.
        /// </summary>
        public static GoogleApiAuth GoogleApiAuthSettingsGet(Int32 schoolId, Int32 userId, String mode, String redirectHost)
        {
            GoogleApiAuth gapi = new GoogleApiAuth();
            String scopesParams = "";

            gapi.SchoolId = schoolId;
            gapi.UserId = userId;
            gapi.VendorId = (Int32)clEnum.cEnum.IntgVendor.Google;
            // Any mode other than the exact SSO string, including null, takes the group branch.
            if (mode == GoogleApiAuth.SSO) // Google as SSO validate user
            {
                gapi.IntegrationType = (Int32)clEnum.cEnum.IntgIntegrationType.GoogleSso;
                gapi.Name = "Google Apps SSO";
                scopesParams = "https://www.googleapis.com/auth/admin.directory.user";
            }
            else // Google as group manager
            {
                gapi.IntegrationType = (Int32)clEnum.cEnum.IntgIntegrationType.GoogleGroup;
                gapi.Name = "Google Apps Group";
                // The two scopes are joined with a space that is already URL-encoded, because the
                // value is appended to the query string without further encoding.
                scopesParams = "https://www.googleapis.com/auth/admin.directory.group" + "%20" + "https://www.googleapis.com/auth/admin.directory.user";
            }

            sellaRel.nAuthorization.Vendor googleStg = sellaRel.nAuthorization.Vendor.IntgVenderInfoSchoolGet(schoolId
                , (clEnum.cEnum.IntgVendor)gapi.VendorId, (clEnum.cEnum.IntgIntegrationType)gapi.IntegrationType);

            // A missing vendor record stops here with EnabledInd false and no credentials loaded.
            if (googleStg == null)
            {
                gapi.Status = (Int32)GoogleApiStatus.VendorMissing;
            }
            else if (gapi.GoogleApiAuthVendorParametersLoad(schoolId, userId, googleStg) == true)
            {
                // Cleared first, so every early status below leaves the instance disabled; only
                // the final branch turns it on.
                gapi.EnabledInd = false;

                if (googleStg.enabled_ind == false)
                {
                    gapi.Status = (Int32)GoogleApiStatus.IntegrationDisabled;
                }
                else if (gapi.ClientId.Length <= 0)
                {
                    gapi.Status = (Int32)GoogleApiStatus.ClientIdMissing;
                }
                else if (gapi.ClientSecret.Length <= 0)
                {
                    gapi.Status = (Int32)GoogleApiStatus.ClientSecretMissing;
                }
                else
                {
                    gapi.EnabledInd = true;

                    // Without a redirect host no link is built, but Status still becomes Success.
                    // InitializeSso and InitializeGroupSync pass null, so they get enabled
                    // settings with an empty AuthUrl.
                    if (redirectHost != null && redirectHost.Length > 0)
                    {
                        // The state token carries the school, user, mode and redirect host through
                        // the consent round trip. GoogleApiAuthHandleResponse decodes it to
                        // recover the mode and the host for the token request.
                        String stateToken = GoogleApiStateToken.Encode(schoolId
                            , userId, mode, userId, redirectHost);

                        gapi.AuthUrl = gapi.GetGoogleAuthorizationUrl();
                        gapi.AuthUrl = gapi.AuthUrl + "?response_type=code";
                        gapi.AuthUrl = gapi.AuthUrl + "&client_id=" + gapi.ClientId;
                        // CodeExchangeRequestSubmit must build this redirect_uri the same way,
                        // because OAuth 2.0 rejects a code exchange whose redirect_uri differs
                        // from the one used to obtain the code.
                        gapi.AuthUrl = gapi.AuthUrl + "&redirect_uri=" + redirectHost + "/api/sso/authresponse?format=html";
                        gapi.AuthUrl = gapi.AuthUrl + "&scope=" + scopesParams;
                        gapi.AuthUrl = gapi.AuthUrl + "&state=" + stateToken;
                        // Offline access asks Google to issue a refresh token with the code, and
                        // RenewAccessToken later depends on that token.
                        gapi.AuthUrl = gapi.AuthUrl + "&access_type=offline";
                        gapi.AuthUrl = gapi.AuthUrl + "&approval_prompt=force"; // grants refresh token
                        gapi.AuthUrl = gapi.AuthUrl + "&include_granted_scopes=true";
                    }

                    gapi.Status = (Int32)GoogleApiStatus.Success;
                }
            }

            return gapi;
        }

        /// <summary>
        /// Saves only the Google Drive configuration; for any other vendor and type pair nothing is
        /// written, and 0 is still returned. EnabledInd is recomputed from the current values, so
        /// saving with a blank ClientId or ApiKey stores the integration as disabled. The resource,
        /// authentication and role lists are saved as empty XML elements with no object settings.
        /// </summary>
        protected override Int32 UpdateObject(Int32 loggedInUserId)
        {
            String doctoolOptions = "";
            String addAdmin = "<resources/>";
            String addSis = "<authentications/>";
            String addDataTransfer = "<roles/>";

            if ((VendorId == (Int32)clEnum.cEnum.IntgVendor.GoogleDrive && 
                IntegrationType == (Int32)clEnum.cEnum.IntgIntegrationType.GoogleDrive))
            {
                doctoolOptions = BuildParameterXml();
                addAdmin = "<resources/>";
                addSis = "<authentications/>";
                addDataTransfer = "<roles/>";

                EnabledInd = !(String.IsNullOrWhiteSpace(ClientId) || String.IsNullOrWhiteSpace(ApiKey));

                sellaRel.nAuthorization.Vendor.IntgVendorSettingsSave(school_id.Value, last_modify_user_id.Value
                    , (clEnum.cEnum.IntgVendor)VendorId, (clEnum.cEnum.IntgIntegrationType)IntegrationType
                    , EnabledInd, doctoolOptions, addAdmin, addDataTransfer, addSis
                    , new List<sellaRel.nVendor.VendorObjectSettings>(), false);
            }

            return 0;
        }

        /// <summary>
        /// Handles Google's redirect after consent. An error maps to Cancel or GoogleFail.
        /// Otherwise the state token must decode, the vendor must exist and be enabled with
        /// credentials, and a code must be present before it is exchanged. Every path ends with one
        /// audit entry that carries the final status name.
        /// </summary>
        public static GoogleApiAuth GoogleApiAuthHandleResponse(Int32 schoolId, Int32 userId
            , String error, String state, String code)
        {
            String action = "GoogleApiAuthHandleResponse";
            GoogleApiAuth gapi = new GoogleApiAuth();
            gapi.SchoolId = schoolId;
            gapi.UserId = userId;

            // access_denied is the OAuth 2.0 error for a user who declines consent, so it is
            // reported as Cancel rather than as a failure.
            if (error != null && error.Length > 0 && error == "access_denied")
            {
                gapi.Status = (Int32)GoogleApiStatus.Cancel;
            }
            else if (error != null && error.Length > 0)
            {
                gapi.Message = error;
                gapi.Status = (Int32)GoogleApiStatus.GoogleFail;
            }
            else
            {
                // Decoding is checked against the current school and user. A failed decode puts
                // the token's own status name in Message.
                GoogleApiStateToken gt = GoogleApiStateToken.Decode(schoolId, userId
                    , userId, state);

                gapi.VendorId = (Int32)clEnum.cEnum.IntgVendor.Google;

                if (gt.StatusCode != (Int32)GoogleApiStateToken.StatusCodes.Success)
                {
                    gapi.Message = ((GoogleApiStateToken.StatusCodes)gt.StatusCode).ToString();
                    gapi.Status = (Int32)GoogleApiStatus.StateTokenFail;
                }
                else
                {
                    // The mode recovered from the state token picks which integration's
                    // credentials are loaded and updated.
                    if (gt.Mode == GoogleApiAuth.SSO) 
                    {
                        gapi.IntegrationType = (Int32)clEnum.cEnum.IntgIntegrationType.GoogleSso;
                        gapi.Name = "Google Apps SSO";
                    }
                    else
                    {
                        gapi.IntegrationType = (Int32)clEnum.cEnum.IntgIntegrationType.GoogleGroup;
                        gapi.Name = "Google Apps Group";
                    }
                        
                    sellaRel.nAuthorization.Vendor googleStg = sellaRel.nAuthorization.Vendor.IntgVenderInfoSchoolGet(schoolId
                        , (clEnum.cEnum.IntgVendor)gapi.VendorId, (clEnum.cEnum.IntgIntegrationType)gapi.IntegrationType);

                    if (googleStg == null)
                    {
                        gapi.Status = (Int32)GoogleApiStatus.VendorMissing;
                    }
                    else if (gapi.GoogleApiAuthVendorParametersLoad(schoolId, userId, googleStg) == true)
                    {
                        // When loading succeeded, Status is still NotLoaded. A disabled
                        // integration therefore ends with that status in the audit entry and with
                        // its credentials blanked.
                        gapi.EnabledInd = (googleStg.enabled_ind == true && gapi.ClientId.Length > 0 && gapi.ClientSecret.Length > 0);

                        if (gapi.EnabledInd == false)
                        {
                            gapi.ClientId = "";
                            gapi.ClientSecret = "";
                        }
                        else if (code == null || code.Length == 0)
                        {
                            gapi.Status = (Int32)GoogleApiStatus.OneTimeCodeMissing;
                        }
                        else
                        {
                            // Success is set before the exchange because the domain check inside
                            // it only ever writes DomainAccessError, and the renewal branch there
                            // runs only while Status is still Success.
                            gapi.Status = (Int32)GoogleApiStatus.Success;

                            gapi.CodeExchangeRequestSubmit(gt.RedirectHost, code);

                            if (gapi.Status == (Int32)GoogleApiStatus.Success)
                            {
                                if (gapi.Status == (Int32)GoogleApiStatus.Success)
                                {
                                    // Tokens and expiry from the exchange are saved here only when
                                    // every step succeeded, so a failed domain check leaves the
                                    // stored tokens as they were.
                                    String doctoolOptions = gapi.BuildParameterXml();

                                    sellaRel.nAuthorization.Vendor.IntgVendorSettingsUpdate(schoolId, userId,
                                        (clEnum.cEnum.IntgVendor)gapi.VendorId, (clEnum.cEnum.IntgIntegrationType)gapi.IntegrationType,
                                        doctoolOptions);
                                }
                            }
                        }
                    }
                }
            }

            gapi.AuditLog(action, gapi.Status == (Int32)GoogleApiStatus.Success
                , ((GoogleApiStatus)gapi.Status).ToString(), gapi.Message);

            return gapi;
        }

        /// <summary>
        /// Posts a refresh_token grant to the token endpoint. On a usable reply it saves the new
        /// access token and expiry through BuildParameterXml. Status becomes Success,
        /// AccessTokenMissing or AccessTokenFail, and an audit entry is written in every case.
        /// </summary>
        public void RenewAccessToken()
        {
            String action = "RenewAccessToken";

            AuthUrl = GetGoogleTokenUrl();
            String PostData = "client_id=" + ClientId;
            PostData = PostData + "&client_secret=" + ClientSecret;
            PostData = PostData + "&refresh_token=" + RefreshToken;
            PostData = PostData + "&grant_type=refresh_token";

            // ContentLength is set from this byte array, which is then written whole to the
            // request stream.
            byte[] b = Encoding.ASCII.GetBytes(PostData);

            try
            {
                HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(AuthUrl);
                wr.KeepAlive = false;
                // HTTP/1.0 without keep-alive makes every request open its own connection.
                wr.ProtocolVersion = HttpVersion.Version10;
                wr.Method = "POST";
                wr.ContentType = "application/x-www-form-urlencoded";
                wr.ContentLength = b.Length;
                Stream newStream = wr.GetRequestStream();
                newStream.Write(b, 0, b.Length);
                newStream.Close();

                // GetResponse throws WebException for error statuses, so those replies reach the
                // WebException handler. The non-OK branch below sees only other non-200 replies
                // that did not throw.
                using (HttpWebResponse response = (HttpWebResponse)wr.GetResponse())
                {
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    String responseContent;
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                        responseContent = reader.ReadToEnd();

                    // The JSON body is read into a string dictionary. A missing access_token gives
                    // an empty token, and a missing or non-numeric expires_in makes
                    // GetAccessTokenExpiresIn return one second before now.
                    Dictionary<String, String> oauthVals = JsonConvert.
                        DeserializeObject<Dictionary<String, String>>(responseContent);

                    AccessToken = oauthVals.ContainsKey("access_token") ? oauthVals["access_token"] : "";
                    String expiresIn = oauthVals.ContainsKey("expires_in") ? oauthVals["expires_in"] : "";
                    AccessTokenExpUtc = GetAccessTokenExpiresIn(expiresIn);

                    if (AccessToken.Length <= 0)
                    {
                        Status = (Int32)GoogleApiStatus.AccessTokenMissing;
                    }
                    else if (AccessToken.Length <= 0)
                    {
                        Status = (Int32)GoogleApiStatus.AccessTokenMissing;
                    }
                    else
                    {
                        if (AccessTokenExpUtc == null)
                        {
                            Status = (Int32)GoogleApiStatus.AccessTokenExpMissing;
                        }
                        else
                        {
                            // The renewed tokens are written back to the vendor settings before
                            // Success is reported.
                            String doctoolOptions = BuildParameterXml();

                            sellaRel.nAuthorization.Vendor.IntgVendorSettingsUpdate(SchoolId, UserId,
                                (clEnum.cEnum.IntgVendor)VendorId, (clEnum.cEnum.IntgIntegrationType)IntegrationType,
                                doctoolOptions);

                            Status = (Int32)GoogleApiStatus.Success;
                        }
                    }
                }
                else
                {
                    Status = (Int32)GoogleApiStatus.AccessTokenFail;
                    Message = response.StatusCode.ToString() + " " + response.StatusDescription;
                }
                }
            }
            catch (WebException we)
            {
                Status = (Int32)GoogleApiStatus.AccessTokenFail;
                Message = we.Message != null ? " " + we.Message : "";

                // When the server replied, its numeric status goes in front of the text. For
                // example, a 401 reply gives a Message that starts with 401 followed by the
                // exception message.
                if (we.Response != null)
                {
                    HttpStatusCode statusCode = ((HttpWebResponse)we.Response).StatusCode;

                    Message = ((Int32)statusCode).ToString() + " " + Message;
                }
            }
            catch (Exception e)
            {
                // Other failures, such as a body that is not valid JSON, record the HResult and
                // the message.
                Status = (Int32)GoogleApiStatus.AccessTokenFail;
                Message = e.HResult.ToString() + (e.Message != null ? " " + e.Message : "");
            }

            AuditLog(action, Status == (Int32)GoogleApiStatus.Success
                , ((GoogleApiStatus)Status).ToString(), Message);
        }

        /// <summary>
        /// Loads SSO settings only while the instance is still unloaded, then verifies the token
        /// with the 300-second margin. Because gapi is passed by ref, the newly loaded instance
        /// replaces the caller's object. An instance that is already loaded, even a disabled one,
        /// is verified as it is. Any exception is logged and returned as Fail.
        /// </summary>
        public static GoogleApiResult InitializeSso(Int32 schoolId, Int32 userId, ref GoogleApiAuth gapi)
        {
            String action = "InitializeSso";
            String step = "Called";
            GoogleApiResult result = GoogleApiResult.NotEnabled;

            try
            {
                if (gapi.Status == (Int32)GoogleApiStatus.NotLoaded)
                {
                    step = "Calling GoogleApiAuthSettingsGet";
                    gapi = GoogleApiAuth.GoogleApiAuthSettingsGet(schoolId, userId, GoogleApiAuth.SSO, null);
                }

                step = "Calling VerifyApi";
                result = gapi.VerifyApi(ExpMargin);
            }
            catch (Exception e)
            {
                return gapi.HandleException(action, step, e);
            }

            return result;
        }

        /// <summary>
        /// Renews the token when it is within the margin of expiry, then checks again: Success if
        /// the second check passes, Fail with an audit entry if it does not. Example: margin 1800,
        /// a token expiring in 10 minutes, and a renewal returning expires_in 3600 pass the second
        /// check. NotEnabled, with an audit entry, is returned while the settings are unloaded or
        /// disabled. The parameter hides the static ExpMargin, so the caller's value is used.
        /// </summary>
        public GoogleApiResult VerifyApi(Int32 ExpMargin)
        {
            String action = "VerifySso";
            String step = "Called";
            GoogleApiResult result = GoogleApiResult.NotEnabled;

            try
            {
                if (Status != (Int32)GoogleApiStatus.NotLoaded && EnabledInd == true)
                {
                    step = "Calling AccessTokenIsExpiring (1)";
                    if (AccessTokenIsExpiring(ExpMargin) == true)
                    {
                        step = "Calling RenewAccessToken";
                        RenewAccessToken();
                    }

                    // The expiry itself is checked again instead of Status. A failed renewal
                    // leaves the old expiry, or one second before now, so this check reports Fail.
                    step = "Calling AccessTokenIsExpiring (2)";
                    if (AccessTokenIsExpiring(ExpMargin) == true)
                    {
                        result = GoogleApiResult.Fail;
                        AuditLog(action, false, "Access Token Expired: "
                            + ((GoogleApiStatus)Status).ToString(), Message);
                    }
                    else
                    {
                        result = GoogleApiResult.Success;
                    }
                }
                else
                {
                    AuditLog(action, false, "API Not Enabled: "
                        + ((GoogleApiStatus)Status).ToString(), Message);
                }
            }
            catch (Exception e)
            {
                return HandleException(action, step, e);
            }

            return result;
        }

        /// <summary>
        /// Same flow as InitializeSso, but for the group integration. It sets SchoolId on the
        /// passed object first, so a failure before loading can still be audited. It loads with
        /// user 0 and uses a 30-minute margin (30 * 60 = 1800 seconds).
        /// </summary>
        public static GoogleApiResult InitializeGroupSync(Int32 schoolId, ref GoogleApiAuth gapi)
        {
            String action = "InitializeGroupSync";
            String step = "Called";
            gapi.SchoolId = schoolId;
            GoogleApiResult result = GoogleApiResult.NotEnabled;

            try
            {
                if (gapi.Status == (Int32)GoogleApiStatus.NotLoaded)
                {
                    step = "Calling GoogleApiAuthSettingsGet";
                    gapi = GoogleApiAuth.GoogleApiAuthSettingsGet(schoolId, 0, GoogleApiAuth.Group, null);
                }

                step = "Calling VerifyApi";
                result = gapi.VerifyApi(30 * 60);
            }
            catch (Exception e)
            {
                return gapi.HandleException(action, step, e);
            }

            return result;
        }

        /// <summary>
        /// Checks that the current credentials can list groups or users in every domain named by
        /// enabled admin roles. It only ever sets Status to DomainAccessError, so on success the
        /// Status set before the call is kept. Failed domains are gathered into one sentence placed
        /// before any existing Message. For example, a.org and b.org failing give "Could not verify
        /// domain privileges for a.org, b.org. " followed by the old text.
        /// </summary>
        public void VerifyDomainAccess()
        {
            clEnum.cEnum.IntgIntegrationType adminIntegrationType;
            // Group integrations take their admin roles from the SSO integration's role list;
            // other types use their own list.
            if (VendorId == (Int32)clEnum.cEnum.IntgVendor.Google && IntegrationType == (Int32)clEnum.cEnum.IntgIntegrationType.GoogleGroup)
                adminIntegrationType = clEnum.cEnum.IntgIntegrationType.GoogleSso;
            else
                adminIntegrationType = (clEnum.cEnum.IntgIntegrationType)IntegrationType;

            List<String> domainNames = new List<String>();
            List<sellaRel.nUserManagement.Role> roles = new List<sellaRel.nUserManagement.Role>();
            roles = sellaRel.nUserManagement.Role.RoleListVendorInstanceGet(SchoolId, VendorId, adminIntegrationType);

            foreach (sellaRel.nUserManagement.Role role in roles)
            {
                // Only enabled roles with non-empty role_data count, and each domain is tested
                // once even when several roles name it.
                if (role.enabled_ind && role.role_data.Length > 0 && domainNames.IndexOf(role.role_data) < 0)
                    domainNames.Add(role.role_data);
            }

            // With no domains the loop never runs, so Status and Message stay as they were.
            // success is reset by each domain's result and only decides the failure branch for
            // that domain.
            Boolean success = false;
            String errorTxt = "";

            foreach (String domainName in domainNames)
            {
                // Test also API connection as 
                // will use default domain in throwing an error
                if (VendorId == (Int32)clEnum.cEnum.IntgVendor.Google && IntegrationType == (Int32)clEnum.cEnum.IntgIntegrationType.GoogleGroup)
                {
                    GoogleApiGroupList googleGroup = new GoogleApiGroupList();
                    // A local copy of the reference is passed by ref. If the callee reassigns it,
                    // only the local changes, but changes made to the object itself reach this
                    // instance.
                    GoogleApiAuth 
                        gapi = this;
                    success = GoogleApiGroupList.GroupList(ref gapi, domainName, true, ref googleGroup) 
                        == GoogleApiResult.Success ? true : false;
                }
                else
                {
                    GoogleApiUserList googleUser = new GoogleApiUserList();
                    GoogleApiAuth 
                        gapi = this;
                    success = GoogleApiUserList.UserList(ref gapi, domainName, true, ref googleUser) 
                        == GoogleApiResult.Success ? true : false;
                }

                if (!success)
                {
                    Status = (int)GoogleApiStatus.DomainAccessError;

                    // The first failing domain starts the sentence, and later ones are appended
                    // with commas.
                    if (errorTxt.Length == 0)
                        errorTxt = "Could not verify domain privileges for " + domainName;
                    else
                        errorTxt = errorTxt + ", " + domainName;
                }
            }

            if (errorTxt.Length > 0)
            {
                // A null Message is treated as empty when the domain list is put in front of it.
                Message = errorTxt + ". " + (Message != null ? Message : "");
            }
        }

        /// <summary>
        /// Returns the discovery document's authorization_endpoint, or the default when the key is
        /// absent or empty. A failed request to the discovery URL throws to the caller instead of
        /// falling back.
        /// </summary>
        public String GetGoogleAuthorizationUrl()
        {
            String authUrl = "";

            Dictionary<String, Object> gds = this.LoadGoogleDiscoverySettings();

            if (gds.ContainsKey("authorization_endpoint"))
                authUrl = gds["authorization_endpoint"].ToString();

            if (authUrl.Length == 0)
                authUrl = GoogleApiAuth.DefaultAuthorizationUrl;

            return authUrl;
        }

        /// <summary>
        /// Same lookup for token_endpoint. Both token requests call it every time, so each exchange
        /// or renewal first fetches the discovery document.
        /// </summary>
        public String GetGoogleTokenUrl()
        {
            String tokenUrl = "";

            Dictionary<String, Object> gds = this.LoadGoogleDiscoverySettings();

            if (gds.ContainsKey("token_endpoint"))
                tokenUrl = gds["token_endpoint"].ToString();

            if (tokenUrl.Length == 0)
                tokenUrl = GoogleApiAuth.DefaultTokenUrl;

            return tokenUrl;
        }

        /// <summary>
        /// Returns an empty dictionary for a non-200 reply that did not throw, which makes both URL
        /// lookups use their defaults. Values stay as Object, so the callers convert them with
        /// ToString.
        /// </summary>
        protected Dictionary<String, Object> LoadGoogleDiscoverySettings()
        {
            Dictionary<String, Object> gds = new Dictionary<String, Object>();

            HttpWebRequest wr = (HttpWebRequest)WebFactory.GetWeb().Create(GoogleApiAuth.DiscoveryUrl);
            wr.Method = "GET";
            using (HttpWebResponse response = (HttpWebResponse)wr.GetResponse())
            {
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        var responseContent = reader.ReadToEnd();
                        gds = JsonConvert.DeserializeObject<Dictionary<String, Object>>(responseContent);
                    }
                }
            }

            return gds;
        }

        /// <summary>
        /// Turns a lifetime in seconds into an absolute UTC expiry. Now is cut to whole seconds,
        /// one second is taken off so the stored expiry never runs later than the server's, and the
        /// lifetime is added. Example: now 10:00:00.750 with "3600" gives 10:59:59. Null, empty or
        /// non-numeric text adds nothing, giving a time one second in the past, which counts as
        /// expiring for any margin of zero or more.
        /// </summary>
        public static DateTime GetAccessTokenExpiresIn(String expiresInText)
        {
            Int32 expiresIn = 0;
            DateTime now = DateTime.UtcNow;
            now = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);
            now = now.AddSeconds(-1);

            expiresInText = (expiresInText != null && expiresInText.Length > 0 ? expiresInText : "");
            if (Int32.TryParse(expiresInText, out expiresIn) == true)
            {
                now = now.AddSeconds(expiresIn);
            }

            return now;
        }

        /// <summary>
        /// Reverses AccessTokenExpString: the stored text is whole seconds after the base instant,
        /// and they are added back to it. Example: "100" gives the base plus 100 seconds. Empty or
        /// unparsable text, including a number beyond Int32, returns the base itself, which counts
        /// as expiring.
        /// </summary>
        public static DateTime GetAccessTokenExpiresAt(String expiresAtText)
        {
            Int32 expiresAt = 0;
            DateTime exp = new DateTime(2010, 1, 1).ToUniversalTime();

            expiresAtText = (expiresAtText != null && expiresAtText.Length > 0 ? expiresAtText : "");
            if (Int32.TryParse(expiresAtText, out expiresAt) == true)
            {
                exp = exp.AddSeconds(expiresAt);
            }

            return exp;
        }

        /// <summary>
        /// Stores an expiry as whole seconds from the same base that GetAccessTokenExpiresAt adds
        /// back, so a value round-trips. The cast drops any fraction, so 90.9 seconds after the
        /// base is stored as 90. Only instants within the Int32 range of seconds from the base,
        /// about 68 years, fit.
        /// </summary>
        public static String AccessTokenExpString(DateTime accessTokenExpUtc)
        {
            DateTime epochUtc = new DateTime(2010, 1, 1).ToUniversalTime();
            TimeSpan diff = accessTokenExpUtc - epochUtc;
            Int32 wholeSecs = (Int32)diff.TotalSeconds;

            return wholeSecs.ToString();
        }

        /// <summary>
        /// Returns true unless the integration is enabled, a token is loaded (not null) and the
        /// expiry lies strictly after now plus the margin, with now cut to whole seconds. Example
        /// with margin 300 and now 10:00:00: an expiry of 10:05:01 is fine, while 10:05:00 counts
        /// as expiring.
        /// </summary>
        public Boolean AccessTokenIsExpiring(Int32 expMargin)
        {
            Boolean expired = true;
            DateTime now = DateTime.UtcNow;
            now = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second);

            if (EnabledInd == true && AccessToken != null)
            {
                DateTime exp = this.AccessTokenExpUtc;
                if (now.AddSeconds(expMargin) < exp)
                {
                    expired = false;
                }
            }

            return expired;
        }

        /// <summary>
        /// Fills the client credentials from the visible vendor parameters and the tokens and
        /// expiry from the hidden ones. It returns true only when both lists load. If either list
        /// is null it sets ParmsMissing and returns false, but values already read from the first
        /// list stay set. Unknown ids are skipped, and a parameter missing from its list leaves its
        /// field as it was.
        /// </summary>
        protected Boolean GoogleApiAuthVendorParametersLoad(Int32 schoolId, Int32 userId, sellaRel.nAuthorization.Vendor vendor)
        {
            Boolean result = false;
            List<sellaRel.nSchoolInfo.VendorParameter> vpList
                = sellaRel.nSchoolInfo.VendorParameter.VendorParametersGet(schoolId, userId, VendorId
                    , (clEnum.cEnum.IntgIntegrationType)IntegrationType);

            if (vpList == null)
            {
                Status = (Int32)GoogleApiStatus.ParmsMissing;
            }
            else
            {
                foreach (sellaRel.nSchoolInfo.VendorParameter vp in vpList)
                {
                    GoogleApiParameters p = (GoogleApiParameters) vp.param_id;

                    switch (p)
                    {
                        case GoogleApiParameters.ClientId:
                            ClientId = vp.internal_value != null ? vp.internal_value : "";
                            ClientId = ClientId.Trim();
                            break;

                        case GoogleApiParameters.ClientSecret:
                            ClientSecret = vp.internal_value != null ? vp.internal_value : "";
                            ClientSecret = ClientSecret.Trim();
                            break;
                    }
                }

                // Hidden parameters
                vpList = sellaRel.nSchoolInfo.VendorParameter.VendorParametersGetHidden(schoolId, userId, VendorId
                    , (clEnum.cEnum.IntgIntegrationType)IntegrationType);

                if (vpList == null)
                {
                    Status = (Int32)GoogleApiStatus.ParmsMissing;
                }
                else
                {
                    foreach (sellaRel.nSchoolInfo.VendorParameter vp in vpList)
                    {
                        switch ((GoogleApiParameters)vp.param_id)
                        {
                            case GoogleApiParameters.RefreshToken:
                                // Tokens are kept untrimmed, unlike the client credentials above.
                                RefreshToken = vp.internal_value != null ? vp.internal_value : "";
                                break;

                            case GoogleApiParameters.AccessToken:
                                AccessToken = vp.internal_value != null ? vp.internal_value : "";
                                break;

                            case GoogleApiParameters.AccessTokenExp:
                                // The stored expiry is in seconds from the base instant, so it
                                // goes through GetAccessTokenExpiresAt. A missing value gives the
                                // base, which counts as expiring.
                                AccessTokenExpUtc = GetAccessTokenExpiresAt(vp.internal_value != null ? vp.internal_value : "");
                                break;
                        }
                    }

                    // Reaching this point means both parameter lists loaded; the caller then
                    // checks the enabled state and the credentials.
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Redeems the one-time code at the token endpoint, then deals with the refresh token. A
        /// non-empty refresh_token in the reply replaces the stored one, and the domains are
        /// verified. An empty one sets RefreshTokenMissing. With none in the reply, a refresh token
        /// loaded earlier is kept, the domains are verified and, if Status is still Success, the
        /// access token is renewed at once. Apart from that renewal, tokens are not saved here; the
        /// caller saves them.
        /// </summary>
        protected void CodeExchangeRequestSubmit(String redirectHost, String oneTimeCode)
        {
            AuthUrl = this.GetGoogleTokenUrl();

            String PostData = "code=" + oneTimeCode;
            PostData = PostData + "&client_id=" + ClientId;
            PostData = PostData + "&client_secret=" + ClientSecret;
            // Must match the redirect_uri in the consent link, and it is built from the same host
            // decoded from the state token.
            PostData = PostData + "&redirect_uri=" + redirectHost + "/api/sso/authresponse?format=html";
            PostData = PostData + "&grant_type=authorization_code";
            byte[] b = Encoding.ASCII.GetBytes(PostData);

            // Request setup and writing the body happen before the try, so failures while
            // connecting or sending go to the caller instead of being mapped to a status.
            HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(AuthUrl);
            wr.KeepAlive = false;
            wr.ProtocolVersion = HttpVersion.Version10;
            wr.Method = "POST";
            wr.ContentType = "application/x-www-form-urlencoded";
            wr.ContentLength = b.Length;
            Stream newStream = wr.GetRequestStream();
            newStream.Write(b, 0, b.Length);
            newStream.Close();

            try
            {
                using (HttpWebResponse response = (HttpWebResponse)wr.GetResponse())
                {
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    String responseContent;
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                        responseContent = reader.ReadToEnd();

                    Dictionary<String, String> oauthVals = JsonConvert.
                        DeserializeObject<Dictionary<String, String>>(responseContent);

                    AccessToken = oauthVals.ContainsKey("access_token") ? oauthVals["access_token"] : "";
                    String expiresIn = oauthVals.ContainsKey("expires_in") ? oauthVals["expires_in"] : "";
                    AccessTokenExpUtc = GetAccessTokenExpiresIn(expiresIn);

                    if (AccessToken.Length <= 0)
                    {
                        Status = (Int32)GoogleApiStatus.AccessTokenMissing;
                    }
                    else
                    {                          
                        if (AccessTokenExpUtc == null)
                        {
                            Status = (Int32)GoogleApiStatus.AccessTokenExpMissing;
                        }
                        else
                        {
                            if (oauthVals.ContainsKey("refresh_token"))
                            {
                                RefreshToken = oauthVals["refresh_token"];
                                if (RefreshToken.Length > 0)
                                    VerifyDomainAccess();
                                else
                                    // Possible this is a repeat process, but no refresh_token given
                                    Status = (Int32)GoogleApiStatus.RefreshTokenMissing;
                            }
                            else if (RefreshToken.Length > 0)
                            {
                                VerifyDomainAccess();
                                if (Status == (Int32)GoogleApiStatus.Success)
                                    RenewAccessToken();
                            }
                            else
                            {
                                Status = (Int32)GoogleApiStatus.RefreshTokenMissing;
                                Message = "You make need to manually revoke access in Google and authenticate again." + (Message.Length > 0 ? Message : "");
                            }
                        }
                    }
                }
                else
                {
                    // A non-200 reply that did not throw maps to RefreshTokenFail, while thrown
                    // errors below map to AccessTokenFail.
                    Status = (Int32)GoogleApiStatus.RefreshTokenFail;
                    Message = response.StatusCode.ToString() + " " + response.StatusDescription;
                }
                }
            }
            catch (WebException we)
            {
                Status = (Int32)GoogleApiStatus.AccessTokenFail;
                Message = we.Message;

                if (we.Response != null)
                {
                    HttpStatusCode statusCode = ((HttpWebResponse)we.Response).StatusCode;

                    Message = ((Int32)statusCode).ToString() + " " + we.Message;
                }
            }
            catch (Exception e)
            {
                Status = (Int32)GoogleApiStatus.AccessTokenFail;
                Message = e.HResult.ToString() + " " + e.Message;
            }

            AuditLog("Redeem Code", Status == (Int32)GoogleApiStatus.Success
                , ((GoogleApiStatus)Status).ToString(), Message);
        }

        /// <summary>
        /// Builds the params XML that the vendor settings calls store. For Google Drive it holds
        /// ClientId and ApiKey, trimmed. For Google SSO or group it holds the refresh token, access
        /// token and expiry seconds. Each value is a param element with param_id in decimal and
        /// param_data as text. Any other vendor and type writes no params element.
        /// </summary>
        protected String BuildParameterXml()
        {
            sellaRel.nSchoolInfo.VendorParameter parmVal;
            StringBuilder sb = new StringBuilder();

            // No XML declaration is written, so the string starts directly with the params
            // element. CheckCharacters makes a value containing characters that are invalid in XML
            // throw instead of being written.
            XmlWriterSettings settings = new XmlWriterSettings
            {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };

            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartDocument();

                if (VendorId == (Int32) clEnum.cEnum.IntgVendor.GoogleDrive
                    && IntegrationType == (Int32) clEnum.cEnum.IntgIntegrationType.GoogleDrive)
                {
                    writer.WriteStartElement("params");

                    writer.WriteStartElement("param");
                    writer.WriteAttributeString("param_id", ((Int32)GoogleApiAuth.GoogleApiParameters.ClientId).ToString("D"));
                    writer.WriteAttributeString("param_data", (ClientId != null ? ClientId.Trim() : ""));
                    writer.WriteEndElement();

                    writer.WriteStartElement("param");
                    writer.WriteAttributeString("param_id", ((Int32)GoogleApiAuth.GoogleApiParameters.ApiKey).ToString("D"));
                    writer.WriteAttributeString("param_data", (ApiKey != null ? ApiKey.Trim() : ""));
                    writer.WriteEndElement();

                    writer.WriteEndElement();
                }

                if (VendorId == (Int32)clEnum.cEnum.IntgVendor.Google)
                {
                    if (IntegrationType == (Int32)clEnum.cEnum.IntgIntegrationType.GoogleSso
                        || IntegrationType == (Int32)clEnum.cEnum.IntgIntegrationType.GoogleGroup)
                    {
                        writer.WriteStartElement("params");

                        parmVal = new sellaRel.nSchoolInfo.VendorParameter();
                        parmVal.internal_value = (RefreshToken != null && RefreshToken.Length > 0 ? RefreshToken : "");

                        writer.WriteStartElement("param");
                        writer.WriteAttributeString("param_id", ((Int32)GoogleApiAuth.GoogleApiParameters.RefreshToken).ToString("D"));
                        writer.WriteAttributeString("param_data", (parmVal.internal_value != null ? parmVal.internal_value : ""));
                        writer.WriteEndElement();

                        parmVal = new sellaRel.nSchoolInfo.VendorParameter();
                        parmVal.internal_value = (AccessToken != null && AccessToken.Length > 0 ? AccessToken : "");

                        writer.WriteStartElement("param");
                        writer.WriteAttributeString("param_id", ((Int32)GoogleApiAuth.GoogleApiParameters.AccessToken).ToString("D"));
                        writer.WriteAttributeString("param_data", (parmVal.internal_value != null ? parmVal.internal_value : ""));
                        writer.WriteEndElement();

                        parmVal = new sellaRel.nSchoolInfo.VendorParameter();
                        // The expiry is written as whole seconds from the base instant, so
                        // GetAccessTokenExpiresAt can read it back the next time parameters are
                        // loaded.
                        parmVal.internal_value = GoogleApiAuth.AccessTokenExpString(this.AccessTokenExpUtc);

                        writer.WriteStartElement("param");
                        writer.WriteAttributeString("param_id", ((Int32)GoogleApiAuth.GoogleApiParameters.AccessTokenExp).ToString("D"));
                        writer.WriteAttributeString("param_data", (parmVal.internal_value != null ? parmVal.internal_value : ""));
                        writer.WriteEndElement();

                        writer.WriteEndElement();
                    }
                }

                writer.WriteEndDocument();

                writer.Close();
            }

            return sb.ToString();
        }

        /// <summary>
        /// Accepts names of 1 to 60 characters that contain none of #, =, &lt;, &gt; or +, have no
        /// two dots in a row, and are not exactly abuse or postmaster. That last test is
        /// case-sensitive, so Abuse passes. Example: a.b passes and a..b fails.
        /// </summary>
        public Boolean IsValidGoogleUserName(String userName)
        {
            Boolean response = true;

            if (userName == null || userName.Length == 0 || userName.Length > 60)
            {
                response = false;
            }
            else
            {
                if (userName.Contains("#") || userName.Contains("="))
                {
                    response = false;
                }
                else if (userName.Contains("<") || userName.Contains(">"))
                {
                    response = false;
                }
                else if (userName.Contains("+") || userName.Contains(".."))
                {
                    response = false;
                }
                else if (userName == "abuse" || userName == "postmaster")
                {
                    response = false;
                }
            }

            return response;
        }

        /// <summary>
        /// Logs a web failure, putting the numeric HTTP status in front of the message when the
        /// server replied. It always returns Fail, so callers can return its result directly.
        /// </summary>
        public GoogleApiResult HandleWebException(String action, String additional, WebException we)
        {
            String detail2 = we.Message;
            GoogleApiResult result = GoogleApiResult.Fail;

            if (we.Response != null)
            {
                HttpStatusCode statusCode = ((HttpWebResponse)we.Response).StatusCode;
                detail2 = ((Int32)statusCode).ToString() + " " + we.Message;
            }

            this.AuditLog(action, false, additional, detail2);

            return result;
        }

        /// <summary>
        /// Logs any exception as its HResult and message under the given step label and always
        /// returns Fail. The first value of detail2 is replaced by the HResult form before logging.
        /// </summary>
        public GoogleApiResult HandleException(String action, String additional, Exception e)
        {
            String detail2 = e.Message;
            GoogleApiResult result = GoogleApiResult.Fail;

            detail2 = e.HResult.ToString() + " " + e.Message;

            this.AuditLog(action, false, additional, detail2);

            return result;
        }

        /// <summary>
        /// Writes one audit row through the school's vendor provider, but only when Log is on and
        /// SchoolId is positive. Any exception is swallowed, so a logging failure never changes the
        /// outcome of the step that called it.
        /// </summary>
        public void AuditLog(String action, Boolean result, String detail1, String detail2)
        {
            try
            {
                if (this.Log == true && this.SchoolId > 0)
                {
                    (DbProviderFactory.GetDbProvider(this.SchoolId) as quateBex.nDalInterfaces.IDbDataProviderForVendor)
                        .IntgAuditLogSave(this.VendorId, this.IntegrationType
                            , this.UserId, action, result, detail1, detail2);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
