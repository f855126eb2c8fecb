/*
 * Resolves a school's external-authentication settings for an integration vendor and checks a
 * user's credentials against that vendor. ExternalAuthDetailGet acts as the factory. It returns
 * null for vendors it does not handle, or when the required web-service path parameter is missing.
 * The vendor_id, url and school_id it sets then drive ExternalAuthValidate. That method dispatches
 * on vendor_id, maps the vendor's answer to an AuthenticationResultEnum and, as a side effect,
 * sets vendor_token, so callers read the token after the call.
 */
using System;
using System.Collections.Generic;
using quateBex;
using clEnum;
using System.Security;
using sellaRel.nSchoolInfo;
using sellaRel.nTools ; 
namespace sellaRel.nSecurity
{
    public class ExternalAuth
    {

        #region "Properties"

        private cEnum.IntgVendor _vendor;
        public cEnum.IntgVendor vendor_id
        {
            get { return _vendor; }
            set { _vendor = value; }
        }

        private string _url;
        public string url
        {
            get { return _url; }
            set { _url = value; }
        }

        private int _school_id;
        public int school_id
        {
            get { return _school_id; }
            set { _school_id = value; }
        }

        /// <summary>
        /// Written only by ExternalAuthValidate: a login token, an encrypted password or empty,
        /// depending on vendor and outcome; left unchanged when the result stays None.
        /// </summary>
        private string _vendor_token;
        public string vendor_token
        {
            get { return _vendor_token; }
            set { _vendor_token = value; }
        }

        #endregion

        #region "User Information"
        /// <summary>
        /// Fixed disclaimer text; the \\' escapes keep a literal backslash before each apostrophe
        /// in the stored string.
        /// </summary>
        public const string TermsAgreementText = "SCHOOL\\'S USE OF EXTERNAL AUTHENTICATION AND REMOTE STORAGE OF USER IDs AND PASSWORDS ON TORBERA SERVERS (COLLECTIVELY, \"EA\") IS AT SCHOOL\\'S SOLE RISK. EA IS PROVIDED \"AS IS,\" \"WITH ALL FAULTS\" AND \"AS AVAILABLE.\" TORBERA DISCLAIMS ALL WARRANTIES, WHETHER EXPRESS OR IMPLIED, INCLUDING WARRANTIES THAT EA IS FREE OF DEFECTS AND ABLE TO OPERATE ON AN UNINTERRUPTED BASIS, THAT THE FUNCTIONALITY OF EA WILL MEET SCHOOL\\'S REQUIREMENTS, OR THAT ERRORS IN EA WILL BE CORRECTED, AND THE IMPLIED WARRANTIES THAT EA IS MERCHANTABLE, OF SATISFACTORY QUALITY, ACCURATE, FIT FOR A PARTICULAR PURPOSE OR NEED, OR NON-INFRINGING, UNLESS SUCH IMPLIED WARRANTIES ARE LEGALLY INCAPABLE OF EXCLUSION. FURTHER, TORBERA DOES NOT WARRANT OR MAKE ANY REPRESENTATIONS REGARDING THE USE OR THE RESULTS OF THE USE OF EA IN TERMS OF ITS CORRECTNESS, ACCURACY, RELIABILITY, QUALITY, SECURITY, PRIVACY OR OTHERWISE. NO ORAL OR WRITTEN INFORMATION OR ADVICE GIVEN BY TORBERA SHALL CREATE A WARRANTY OR IN ANY WAY INCREASE THE SCOPE OF ANY WARRANTY THAT CANNOT BE DISCLAIMED UNDER APPLICABLE LAW. TORBERA SHALL HAVE NO LIABILITY WITH RESPECT TO SCHOOL\\'S OR ANY THIRD PARTY\\'S USE OF EA OR ANY RESULTING DAMAGES OR LOSS. SCHOOL BEARS THE ENTIRE RISK AS TO EA\\'S QUALITY AND PERFORMANCE, AND SCHOOL ASSUMES THE ENTIRE RISK OF, AND INDEMNIFIES TORBERA AGAINST, ANY SCHOOL OR THIRD PARTY DAMAGES OR LOSS. THIS DISCLAIMER OF WARRANTY CONSTITUTES AN ESSENTIAL PART OF THIS AGREEMENT. NO USE OF EA IS AUTHORIZED HEREUNDER, EXCEPT UNDER THIS DISCLAIMER.";
        #endregion

        #region "ExternalAuthDetailGet"

        public static ExternalAuth ExternalAuthDetailGet(int Schoolid, cEnum.IntgVendor VendorID)
        {
            cLogger.LogBLAction(Schoolid, 0, "ExternalAuthDetailGet", cEnum.ActionType.objInstantiate);
            ExternalAuth objDetail = null;
            // The vendor reached through cDynamicProxy needs its stored web-service path; without
            // that parameter the method returns null.
            if (VendorID == cEnum.IntgVendor.PowerSchools_IC)
            {
                VendorParameter objPowerSchoolWebSrvPath = VendorParameter.VendorParametersGet(Schoolid, 0 , (int) VendorID, cEnum.IntgIntegrationType.IntegrationAuthenticate , cEnum.IntgParam.Power_School_Web_Srv_Path);
                if (objPowerSchoolWebSrvPath != null)
                {
                    objDetail = new ExternalAuth();
                    objDetail.url = objPowerSchoolWebSrvPath.internal_value;
                    objDetail.school_id = Schoolid;
                    objDetail.vendor_id = VendorID;
                }
            }
            else if (VendorID == cEnum.IntgVendor.Veracross || VendorID == cEnum.IntgVendor.PCR_Inc)
            {
                // The two vendors checked through service clients need no stored path, so url is
                // the literal "none"; any other vendor yields null.
                objDetail = new ExternalAuth();
                objDetail.url = "none";
                objDetail.school_id = Schoolid;
                objDetail.vendor_id = VendorID;
            }
            return objDetail;
        }

        #endregion

        #region "ExternalAuthValidate"

        public Authentication.AuthenticationResultEnum  ExternalAuthValidate(string UserName, string Password)
        {
            // None comes back unchanged for an unhandled vendor, or when the proxy branch has an
            // empty url.
            Authentication.AuthenticationResultEnum result = Authentication.AuthenticationResultEnum.None;

            if (this.vendor_id == cEnum.IntgVendor.PowerSchools_IC)
            {
                if (!string.IsNullOrEmpty(url))
                {
                    // url is taken as the base address; a slash, the fixed service path and the
                    // ?wsdl query are appended to it.
                    string strWebServicePath = this.url + "/SeniorSystemsWS/UserManagementService.asmx?wsdl";
                    if (!string.IsNullOrEmpty(strWebServicePath))
                    {
                        try
                        {
                            // Any failure inside this try, including a null UserName or Password
                            // reaching Trim, is caught below and reported as
                            // ExternalAuthServerDown with an empty token.
                            cDynamicProxy proxy = new cDynamicProxy(new Uri(strWebServicePath));

                            // Calls the service's login operation with trimmed credentials; a
                            // non-empty reply counts as success and becomes vendor_token, while an
                            // empty or null reply counts as a wrong password.
                            string vendortoken = System.Convert.ToString(proxy.Invoke("login",UserName.Trim(), Password.Trim()));
                            if (!string.IsNullOrEmpty(vendortoken))
                            {
                                result = Authentication.AuthenticationResultEnum.Success;
                                vendor_token = vendortoken;
                            }
                            else
                            {
                                result = Authentication.AuthenticationResultEnum.IncorrectPassword;
                                vendor_token = string.Empty;
                            }

                        }
                        catch (Exception)
                        {
                            vendor_token = string.Empty;
                            result = Authentication.AuthenticationResultEnum.ExternalAuthServerDown;
                        }
                    }
                }
            }

            else if (this.vendor_id == cEnum.IntgVendor.PCR_Inc)
            {
                try
                {
                    // The parameter load sits inside the try, so a lookup failure is also reported
                    // as ExternalAuthServerDown.
                    List<VendorParameter> lstParam = VendorParameter.VendorParametersGet(
                        (int)school_id,
                        0 ,
                        Convert.ToInt32(cEnum.IntgVendor.PCR_Inc),
                        cEnum.IntgIntegrationType.IntegrationAuthenticate) ; 
                        string user_name = string.Empty;
                    string password = string.Empty;
                    string schoolname = string.Empty;
                    // param_id 9, 10 and 16 supply the service user name, password and school name
                    // for the request header; a missing id leaves an empty string, and if an id
                    // repeats the last one read wins.
                    foreach (VendorParameter param in lstParam)
                    {
                        VendorParameter prm = param;
                        if (prm.param_id == 9)
                        {
                            user_name = prm.internal_value;
                        }
                        if (prm.param_id == 10)
                        {
                            password = prm.internal_value;
                        }
                        if (prm.param_id == 16)
                        {
                            schoolname = prm.internal_value;
                        }
                    }
                        sellaRel.nSecurity.PCR_Service_Crap.Parties pcr_service = new sellaRel.nSecurity.PCR_Service_Crap.Parties(school_id);
                        pcr_service.UserInfoHeaderValue = new sellaRel.nSecurity.PCR_Service_Crap.UserInfoHeader { SchoolName = schoolname, UserName = user_name, Password = password };

                        // The user's credentials go to the service untrimmed here, unlike the
                        // proxy branch.
                        if (pcr_service.ValidateUser(UserName, Password))
                        {
                            result = Authentication.AuthenticationResultEnum.Success;
                        }
                        else
                        {
                            result = Authentication.AuthenticationResultEnum.IncorrectPassword;
                        }
                }
                catch (Exception)
                {
                    result = Authentication.AuthenticationResultEnum.ExternalAuthServerDown;
                }

                // Cleared after every outcome of this branch, so no token is kept for this vendor.
                vendor_token = string.Empty;
            }

            else if (this.vendor_id == cEnum.IntgVendor.Veracross)
            {
                // Unlike the branch above, this parameter load is outside the try, so its
                // exceptions reach the caller instead of becoming ExternalAuthServerDown.
                List<VendorParameter> lstParam = VendorParameter.VendorParametersGet(
                    (int)school_id,
                    0 ,
                    Convert.ToInt32(cEnum.IntgVendor.Veracross),
                    cEnum.IntgIntegrationType.IntegrationAuthenticate) ; 
                string user_name = string.Empty;
                string password = string.Empty;
                string schoolname = string.Empty;
                foreach (VendorParameter prm in lstParam)
                {
                    if (prm.param_id == 9)
                    {
                        user_name = prm.internal_value;
                    }
                    else if (prm.param_id == 10)
                    {
                        password = prm.internal_value;
                    }
                    else if (prm.param_id == 16)
                    {
                        schoolname = prm.internal_value;
                    }
                }
                try
                {
                    // The gateway is built from the school's stored service credentials, then
                    // asked whether the user's own name and password are valid.
                    sellaRel.nSecurity.VC_Service_Crap.cVeracrossGateway vc_gateway = new sellaRel.nSecurity.VC_Service_Crap.cVeracrossGateway(schoolname, user_name, password);
                    if (vc_gateway.IsValidVcUser(UserName, Password))
                    {
                        // On success the token is cEncryption.EncryptTripleDES applied to the
                        // user's password, not a value returned by the vendor.
                        vendor_token = cEncryption.EncryptTripleDES(Password);
                        result = Authentication.AuthenticationResultEnum.Success;
                    }
                    else
                    {
                        vendor_token = string.Empty;
                        result = Authentication.AuthenticationResultEnum.IncorrectPassword;
                    }
                }
                catch (Exception)
                {
                    vendor_token = string.Empty;
                    result = Authentication.AuthenticationResultEnum.ExternalAuthServerDown;
                }
            }

            return result;
        }
        #endregion
    }
}
