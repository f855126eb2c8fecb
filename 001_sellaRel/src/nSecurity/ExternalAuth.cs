/*
 * Finds a school's external sign-in settings for one vendor and checks a user's username and
 * password against that vendor's service. Callers get an instance from ExternalAuthDetailGet,
 * which sets vendor_id, school_id and url, and then call ExternalAuthValidate, which picks its
 * branch by vendor_id. Validation returns a result enum and, as a side effect, sets vendor_token.
 * The token is either the text the remote login returned, an encrypted copy of the password, or an
 * empty string.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Security;
using quateBex;

namespace sellaRel.nSecurity
{
    /// <summary>
    /// Instances carry the vendor settings read for one school, plus the token left by the last
    /// validation call.
    /// </summary>
    public class ExternalAuth
    {
        /// <summary>
        /// Disclaimer text held as a verbatim string, so embedded quotes are doubled. No member of
        /// this class reads it.
        /// </summary>
        public const string TermsAgreementText = @"SCHOOL\'S USE OF EXTERNAL AUTHENTICATION AND REMOTE STORAGE OF USER IDs AND PASSWORDS ON TORBERA SERVERS (COLLECTIVELY, ""EA"") IS AT SCHOOL\'S SOLE RISK. EA IS PROVIDED ""AS IS,"" ""WITH ALL FAULTS"" AND ""AS AVAILABLE."" TORBERA DISCLAIMS ALL WARRANTIES, WHETHER EXPRESS OR IMPLIED, INCLUDING WARRANTIES THAT EA IS FREE OF DEFECTS AND ABLE TO OPERATE ON AN UNINTERRUPTED BASIS, THAT THE FUNCTIONALITY OF EA WILL MEET SCHOOL\'S REQUIREMENTS, OR THAT ERRORS IN EA WILL BE CORRECTED, AND THE IMPLIED WARRANTIES THAT EA IS MERCHANTABLE, OF SATISFACTORY QUALITY, ACCURATE, FIT FOR A PARTICULAR PURPOSE OR NEED, OR NON-INFRINGING, UNLESS SUCH IMPLIED WARRANTIES ARE LEGALLY INCAPABLE OF EXCLUSION. FURTHER, TORBERA DOES NOT WARRANT OR MAKE ANY REPRESENTATIONS REGARDING THE USE OR THE RESULTS OF THE USE OF EA IN TERMS OF ITS CORRECTNESS, ACCURACY, RELIABILITY, QUALITY, SECURITY, PRIVACY OR OTHERWISE. NO ORAL OR WRITTEN INFORMATION OR ADVICE GIVEN BY TORBERA SHALL CREATE A WARRANTY OR IN ANY WAY INCREASE THE SCOPE OF ANY WARRANTY THAT CANNOT BE DISCLAIMED UNDER APPLICABLE LAW. TORBERA SHALL HAVE NO LIABILITY WITH RESPECT TO SCHOOL\'S OR ANY THIRD PARTY\'S USE OF EA OR ANY RESULTING DAMAGES OR LOSS. SCHOOL BEARS THE ENTIRE RISK AS TO EA\'S QUALITY AND PERFORMANCE, AND SCHOOL ASSUMES THE ENTIRE RISK OF, AND INDEMNIFIES TORBERA AGAINST, ANY SCHOOL OR THIRD PARTY DAMAGES OR LOSS. THIS DISCLAIMER OF WARRANTY CONSTITUTES AN ESSENTIAL PART OF THIS AGREEMENT. NO USE OF EA IS AUTHORIZED HEREUNDER, EXCEPT UNDER THIS DISCLAIMER.";

        /// <summary>
        /// Chooses the branch taken in both the lookup and the validation methods. A vendor outside
        /// the three handled ones yields no work in either.
        /// </summary>
        public clEnum.cEnum.IntgVendor vendor_id { get; set; }
        /// <summary>
        /// Base address for the first vendor's web service. The other two vendors store "none"
        /// here.
        /// </summary>
        public string url { get; set; }
        public int school_id { get; set; }
        /// <summary>
        /// Written only by ExternalAuthValidate, so it is unset until that method has run.
        /// </summary>
        public string vendor_token { get; set; }

        /// <summary>
        /// Returns null when the vendor is not handled, or when the first vendor has no stored
        /// service URL parameter. A null result tells the caller external sign-in is not set up.
        /// </summary>
        public static ExternalAuth ExternalAuthDetailGet(int Schoolid, clEnum.cEnum.IntgVendor VendorID)
        {
            ExternalAuth oExAuth = null;

            // SenioSystems
            if (VendorID == clEnum.cEnum.IntgVendor.SENIOR_SYSTEMS)
            {
                // SeniorSystems
                sellaRel.nSchoolInfo.VendorParameter oVendorParams = sellaRel.nSchoolInfo.VendorParameter.VendorParametersGet(Schoolid, 0, (int)VendorID, clEnum.cEnum.IntgIntegrationType.AUTHENTICATION, clEnum.cEnum.IntgParam.SENIOR_SYSTEMS_SERVICE_URL);

                // If data then set URL parameter
                if (oVendorParams != null)
                {
                    // An object is built only once the URL parameter is found, so a missing URL
                    // gives null rather than an empty url.
                    oExAuth = new ExternalAuth();
                    oExAuth.url = oVendorParams.internal_value;
                    oExAuth.school_id = Schoolid;
                    oExAuth.vendor_id = VendorID;
                }
            }
            else if (VendorID == clEnum.cEnum.IntgVendor.VERACROSS_HOP || VendorID == clEnum.cEnum.IntgVendor.V5_PCR)
            {
                // No service url to store.  Create empty object to indicate that we SHOULD (if proper username/password) be able to authenticate.
                oExAuth = new ExternalAuth();
                // Gives these vendors a non-empty url. Only the first vendor's branch of
                // ExternalAuthValidate reads url.
                oExAuth.url = "none";
                oExAuth.school_id = Schoolid;
                oExAuth.vendor_id = VendorID;
            }

            return oExAuth;
        }

        /// <summary>
        /// Validates against the service chosen by vendor_id, using the school_id and url already
        /// set on this instance.
        /// </summary>
        public Authentication.AuthenticationResultEnum ExternalAuthValidate(string UserName, string Password)
        {
            // Stays None when the vendor matches no branch, or when the first vendor's url is null
            // or empty.
            Authentication.AuthenticationResultEnum oReturn = Authentication.AuthenticationResultEnum.None;

            // SeniorSystems Handling
            if (this.vendor_id == clEnum.cEnum.IntgVendor.SENIOR_SYSTEMS)
            {
                // Verify valid URL
                if (!string.IsNullOrEmpty(this.url))
                {
                    // Get URL for SeniorSystems along with service name (post param via url string so not to use post via stream to service)
                    string serviceUrl = this.url + "/SeniorSystemsWS/UserManagementService.asmx?wsdl";

                    // Make sure data exists
                    if (!string.IsNullOrEmpty(serviceUrl))
                    {
                        // Any failure in loading the WSDL or calling login is reported as
                        // ExternalAuthServerDown, not as a wrong password.
                        try
                        {
                            // Load the WSDL at the URL Location
                            var oProxy = new sellaRel.nTools.cDynamicProxy(new Uri(serviceUrl));

                            // Make call to service
                            string oSSReturn = "";
                            // Both values are trimmed before the call, so " bob " is sent as
                            // "bob". A null reply becomes "" through Convert.ToString and so
                            // counts as a failed login.
                            oSSReturn = Convert.ToString(oProxy.Invoke("login", new object[] { UserName.Trim(), Password.Trim() }));

                            // Validate data exists
                            if (!string.IsNullOrEmpty(oSSReturn))
                            {
                                // Set success
                                oReturn = Authentication.AuthenticationResultEnum.Success;

                                // Save vendor_token
                                vendor_token = oSSReturn;
                            }
                            else
                            {
                                // Set failure
                                oReturn = Authentication.AuthenticationResultEnum.IncorrectPassword;
                                // Clears any token left by an earlier successful call on this
                                // instance.
                                vendor_token = String.Empty;
                            }
                        }
                        catch (System.Exception ex)
                        {
                            vendor_token = String.Empty;
                            oReturn = Authentication.AuthenticationResultEnum.ExternalAuthServerDown;
                        }
                    }
                }
            }
            // V5 PCR handling
            else if (this.vendor_id == clEnum.cEnum.IntgVendor.V5_PCR)
            {
                // Using credentials defined in OBT, ensure service call can be formulated to grant usage...  Nothing more needed
                try
                {
                    // Get credentials to get service instance
                    List<sellaRel.nSchoolInfo.VendorParameter> credentials = sellaRel.nSchoolInfo.VendorParameter.VendorParametersGet(school_id, 0, Convert.ToInt32(clEnum.cEnum.IntgVendor.V5_PCR), clEnum.cEnum.IntgIntegrationType.AUTHENTICATION);

                    // Define variables to hold credentials
                    string wsUsername = String.Empty;
                    // Unmatched parameter ids leave these empty, and the empty values are still
                    // sent to the service.
                    string wsPassword = String.Empty;
                    string wsSchoolName = String.Empty;

                    // Save current credentials
                    foreach (var item in credentials)
                    {
                        // If several rows share an id, the last one read wins. The three ifs are
                        // independent, so each row is tested against every id.
                        if (item.param_id == 9) wsUsername = item.internal_value;
                        if (item.param_id == 10) wsPassword = item.internal_value;
                        if (item.param_id == 16) wsSchoolName = item.internal_value;
                    }

                    // Use credentials to get service instance and then validate credentials
                    using (var parties = new sellaRel.nSecurity.PCR_Service_Crap.Parties(school_id))
                    {
                        // The header carries the school's own service credentials. These are
                        // separate from the user credentials checked below.
                        parties.UserInfoHeaderValue = new sellaRel.nSecurity.PCR_Service_Crap.UserInfoHeader()
                        {
                            SchoolName = wsSchoolName,
                            UserName = wsUsername,
                            Password = wsPassword,
                        };
                        // The user's name and password go through unchanged here. The true or
                        // false reply maps straight to Success or IncorrectPassword.
                        if (parties.ValidateUser(UserName, Password))
                        {
                            oReturn = Authentication.AuthenticationResultEnum.Success;
                        }
                        else
                        {
                            oReturn = Authentication.AuthenticationResultEnum.IncorrectPassword;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Errors from the parameter lookup, from building the service or from the call
                    // itself all land here.
                    oReturn = Authentication.AuthenticationResultEnum.ExternalAuthServerDown;
                }

                // Runs after the try/catch, so this branch never leaves a token, whatever the
                // outcome.
                vendor_token = String.Empty;
            }
            // Veracross handling
            else if (this.vendor_id == clEnum.cEnum.IntgVendor.VERACROSS_HOP)
            {
                // Using credentials defined in OBT, ensure Veracross can be authentication against...  Nothing more needed

                // Get credentials to get service instance
                List<sellaRel.nSchoolInfo.VendorParameter> credentials = sellaRel.nSchoolInfo.VendorParameter.VendorParametersGet(school_id, 0, Convert.ToInt32(clEnum.cEnum.IntgVendor.VERACROSS_HOP), clEnum.cEnum.IntgIntegrationType.AUTHENTICATION);

                // Define variables to hold credentials
                string wsUsername = String.Empty;
                // Unlike the previous branch, the credential lookup here sits outside the try. An
                // exception from it reaches the caller instead of becoming ExternalAuthServerDown.
                string wsPassword = String.Empty;
                string wsSchoolName = String.Empty;

                // Save current credentials
                foreach (var item in credentials)
                {
                    // Same id mapping as the previous branch: 9 fills the username, 10 the
                    // password and 16 the school name.
                    if (item.param_id == 9) wsUsername = item.internal_value;
                    if (item.param_id == 10) wsPassword = item.internal_value;
                    if (item.param_id == 16) wsSchoolName = item.internal_value;
                }

                try
                {
                    // The gateway is built inside the try, so a failure to construct it is also
                    // reported as ExternalAuthServerDown.
                    var pw = new sellaRel.nSecurity.VC_Service_Crap.cVeracrossGateway(wsSchoolName, wsUsername, wsPassword);
                    if (pw.IsValidVcUser(UserName, Password))
                    {
                        // On success the token is the user's password after EncryptTripleDES, not
                        // a value returned by the service.
                        vendor_token = sellaRel.nTools.cEncryption.EncryptTripleDES(Password);
                        oReturn = Authentication.AuthenticationResultEnum.Success;
                    }
                    else
                    {
                        // Cleared on a wrong password so that a token from an earlier success
                        // cannot persist.
                        vendor_token = String.Empty;
                        oReturn = Authentication.AuthenticationResultEnum.IncorrectPassword;
                    }
                }
                catch (System.Exception ex)
                {
                    this.vendor_token = string.Empty;
                    oReturn = Authentication.AuthenticationResultEnum.ExternalAuthServerDown;
                }
            }

            // One of None, Success, IncorrectPassword or ExternalAuthServerDown, as set by the
            // branch that ran.
            return oReturn;
        }
    }
}
