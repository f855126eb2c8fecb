/*
 * Authenticates a user name and password against a school's configured directory servers.
 * LDAPDetailGet loads the settings for a school and user and decrypts the primary and secondary
 * server addresses. LDAPAuthenticate then tries the primary server, and falls back to the
 * secondary only when the failure is not a credential rejection. LDAPConnect picks the bind method
 * by ldap_type: an anonymous lookup followed by a user bind for Edirectory, a DirectoryEntry bind
 * and search for Domino, and a direct bind for other types. Each path reads the ldap_port app
 * setting and uses port 636 with SSL unless that setting is exactly "389".
 */
using System;
using sellaRel.nBlExceptions;
using System.DirectoryServices;
using System.DirectoryServices.Protocols;
using System.Net;
using System.Text;
using sellaRel.nTools;
using System.Configuration;
using quateBex.nDalInterfaces;
using System.Diagnostics.CodeAnalysis;

namespace sellaRel.nSecurity
{
    public class LDAP
    {
        public int user_id { get; set; }
        
        public bool ldap_ind { get; set; }

        public string ldap_primary { get; set; }

        public string ldap_secondary { get; set; }

        /// <summary>
        /// Selects the bind path in LDAPConnect; the Novell value also changes how the bind name is
        /// built.
        /// </summary>
        public clEnum.cEnum.IntgVendor ldap_type { get; set; }

        public string ldap_signin_message { get; set; }

        /// <summary>
        /// Base DN: appended to the Novell bind name, and used as the subtree search root for
        /// Edirectory lookups.
        /// </summary>
        public string ldap_searchbase { get; set; }

        public int role_id { get; set; }

        public string role_xml { get; set; }

        public bool ldap_shared_email { get; set; }

        public int school_id { get; set; }
        
        /// <summary>
        /// Comma-joined list of bind error messages that are treated as a wrong password rather
        /// than an unreachable server. Callers test with IndexOf on this whole string, so a message
        /// counts when it appears anywhere in it, including as any single entry. An empty message
        /// also counts, since IndexOf returns 0 for it.
        /// </summary>
        public const string LDAPInvalidCredentials = "The supplied credential is invalid.,Authentication is inappropriate.,The user has insufficient access rights.,Unknown authentication error occurred.";


        #region Static Methods 

        /// <summary>
        /// Returns null when the fill yields no row. Otherwise it stamps SchoolID on the result and
        /// decrypts the two server addresses, so LDAPConnect receives plain host names. Empty
        /// addresses are left as they are, so an unset secondary stays empty and LDAPAuthenticate
        /// will not fall back to it.
        /// </summary>
        public static LDAP LDAPDetailGet(int SchoolID, int UserID)
        {
           LDAP ldap = cCBO.FillType<LDAP>(DbProviderFactory.GetDbProvider(SchoolID).LDAPDetailGet(UserID, string.Empty));
            if (ldap != null)
            {
                ldap.school_id = SchoolID;
                if (!string.IsNullOrEmpty(ldap.ldap_primary))
                {
                    //decrypt db values
                    ldap.ldap_primary = cEncryption.DecryptTripleDES(ldap.ldap_primary);
                }
                if (!string.IsNullOrEmpty(ldap.ldap_secondary))
                {
                    ldap.ldap_secondary = cEncryption.DecryptTripleDES(ldap.ldap_secondary);
                }
            }
            
            return ldap;
        }
        #endregion

        /// <summary>
        /// Returns true only when a bind succeeds. A credential rejection on the primary yields
        /// false without trying the secondary. Any other primary failure is rethrown as
        /// cBLException and caught by the outer handler. That handler throws if no secondary is
        /// configured; otherwise it binds against the secondary, where again a credential rejection
        /// yields false and anything else is thrown.
        /// </summary>
        public bool LDAPAuthenticate(string UserName, string Password)
        {
            bool isAuthenicated = false;
            try
            {
                try
                {
                    isAuthenicated = LDAPConnect(ldap_primary, UserName, Password);
                }
                catch (Exception ex)
                {
                    //Only go onto secondary if can't connect on primary
                    if (LDAPInvalidCredentials.IndexOf(ex.Message) < 0)
                    {
                        //connection issue, go to the secondary
                        throw new sellaRel.nBlExceptions.cBLException(ex.Message);
                    }
                    else isAuthenicated = false;
                }
            }
            catch (Exception exOuter)
            {
                if (string.IsNullOrEmpty(ldap_secondary))
                {
                    throw new sellaRel.nBlExceptions.cBLException(exOuter.Message);
                }
                //redirect to secondary
                if (LDAPInvalidCredentials.IndexOf(exOuter.Message) < 0)
                {
                    try
                    {
                        isAuthenicated = LDAPConnect(ldap_secondary, UserName, Password);
                    }
                    catch (Exception exSecondary)
                    {
                        if (LDAPInvalidCredentials.IndexOf(exSecondary.Message) < 0)
                        {
                            throw new sellaRel.nBlExceptions.cBLException(exSecondary.Message);
                        }
                        else isAuthenicated = false;
                    }
                }
                else isAuthenicated = false;
            }
            return isAuthenicated;
        }

        /// <summary>
        /// Returns true when the chosen path authenticates; failed binds surface as exceptions
        /// whose message LDAPAuthenticate compares with LDAPInvalidCredentials. Only the generic
        /// path uses ld, which the finally block disposes; the Edirectory and Domino helpers open
        /// and close their own connections.
        /// </summary>
        private bool LDAPConnect(string lPath, string lUser, string lPwd)
        {
            bool res = false;

            LdapConnection ld = null;
            try
            {
                if (this.ldap_type == clEnum.cEnum.IntgVendor.Edirectory)
                {
                    res = LdapAuthConnectEdirectory(lPath, lUser, lPwd);
                }
                else if (this.ldap_type == clEnum.cEnum.IntgVendor.Domino)
                {
                    res = LdapAuthConnectDomino(lPath, lUser, lPwd);
                }
                else
                {
                    // Any ldap_port value other than exactly "389", including a missing setting,
                    // keeps the secure port.
                    string strPort = "636";
                    if (ConfigurationManager.AppSettings["ldap_port"] == "389")
                        strPort = "389";

                    ld = new LdapConnection(lPath + ":" + strPort);

                    string userDN;
                    if (ldap_type == clEnum.cEnum.IntgVendor.Novell)
                    {
                        ld.AuthType = System.DirectoryServices.Protocols.AuthType.Basic;
                        if (!string.IsNullOrEmpty(ldap_searchbase))
                        {
                            // Novell binds by DN: user u1 with base o=org gives
                            // uid=u1,cn=users,o=org, and without a base just uid=u1. Other generic
                            // types pass the user name as given.
                            userDN = string.Format("uid={0},cn=users,{1}", lUser, ldap_searchbase);
                        }
                        else
                        {
                            userDN = string.Format("uid={0}", lUser);
                        }
                    }
                    else
                    {
                        userDN = lUser;
                    }

                    NetworkCredential nc = new NetworkCredential(userDN, lPwd);

                    ld.Credential = nc;
                    // A five-second timeout makes an unreachable server fail quickly, so
                    // LDAPAuthenticate can move on to the secondary.
                    ld.Timeout = new TimeSpan(0, 0, 5);
                    //SSL for Secure LDAP
                    if (strPort == "636")
                    {
                        ld.SessionOptions.SecureSocketLayer = true;
                    }

                    ld.SessionOptions.ProtocolVersion = 3;

                    // Bind throws on rejected credentials or a connection failure, so res is set
                    // to true only after it returns.
                    ld.Bind();
                    res = true;
                }
                return res;
            }
            finally
            {
                if (ld != null) ld.Dispose();
            }
        }
        //if user found, do a full auth, return FALSE if not
        private bool LdapAuthConnectEdirectory(string lPath, string lUser, string lPwd)
        {
            // Finds the user's DN with an anonymous bind and a subtree search for a person whose
            // cn matches the escaped user name. It then rebinds on the same connection with that
            // DN and the password. Returns false when the search finds zero or several entries or
            // the password is empty; a rejected second bind throws instead.
            LdapConnection ld = null;
            try
            {
                string strPort = "636";
                if (ConfigurationManager.AppSettings["ldap_port"] == "389")
                    strPort = "389";

                ld = new LdapConnection(lPath + ":" + strPort.ToString());

                //anonymous bind to look up the user
                ld.AuthType = System.DirectoryServices.Protocols.AuthType.Basic;
                // An empty credential gives the anonymous bind, which is used only for the lookup.
                NetworkCredential nc = new NetworkCredential();

                ld.Credential = nc;
                ld.Timeout = new TimeSpan(0, 0, 5);

                //SSL for Secure LDAP
                if (strPort == "636")
                {
                    ld.SessionOptions.SecureSocketLayer = true;
                }

                ld.SessionOptions.ProtocolVersion = 3;
                ld.Bind();

                //Search for UserDN, 
                string ldapFilterString = "(&(objectClass=person)(cn=" + EscapeLdapFilterValue(lUser) + "))";

                SearchRequest sr = new SearchRequest(ldap_searchbase, ldapFilterString, System.DirectoryServices.Protocols.SearchScope.Subtree);

                SearchResponse response = (System.DirectoryServices.Protocols.SearchResponse)ld.SendRequest(sr);

                // Exactly one match is required; a cn shared by several entries is treated the
                // same as no match.
                if (response.Entries.Count == 1) // no matches, no s/a for eDirectory, that would require credentials
                {
                    SearchResultEntry entry = response.Entries[0];
                    string userDN = entry.DistinguishedName;

                    //an empty password would be an unauthenticated bind
                    if (string.IsNullOrEmpty(lPwd)) return false;

                    //now we have the user DN, connect with entry credentials
                    ld.Credential = new NetworkCredential(userDN, lPwd);

                    ld.Bind(); //if this fails, bad user DN and an exception is thrown
                    return true;
                }
                return false;
            }
            finally
            {
                if (ld != null)
                {
                    ld.Dispose();
                    ld = null;
                }
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "obj")]
        private bool LdapAuthConnectDomino(string lPath, string lUser, string lPwd)
        {
            // Encryption is used on the secure port; it is switched to None together with the port
            // when ldap_port is "389".
            AuthenticationTypes oAuthenticationTypes = AuthenticationTypes.Encryption;

            string strPort = "636";
            if (ConfigurationManager.AppSettings["ldap_port"] == "389")
            {
                strPort = "389";
                oAuthenticationTypes = AuthenticationTypes.None;
            }

            string strUrl = "LDAP://" + lPath + ":" + strPort;
          
            
            
            // Binds with the user's own name and password; reading NativeObject forces the bind,
            // which throws if rejected. The search then requires an entry whose uid equals the
            // user name, and returns false when none is found.
            using (DirectoryEntry objRoot = new DirectoryEntry(strUrl, lUser, lPwd, oAuthenticationTypes))
            {
                // Bind to the native AdsObject to force authentication.
                Object obj = objRoot.NativeObject;

                using (DirectorySearcher objSearcher = new DirectorySearcher(objRoot))
                {
                    objSearcher.Filter = "(uid=" + EscapeLdapFilterValue(lUser) + ")";
                    SearchResult objResult = objSearcher.FindOne();
                    if (objResult == null) return false;
                }
            }
            return true;
        }

        //escape special characters for use inside an LDAP search filter
        private static string EscapeLdapFilterValue(string value)
        {
            // Null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(value)) return value;

            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char ch in value)
            {
                // Escapes backslash, asterisk, parentheses and NUL as a backslash plus two hex
                // digits, so user input cannot add wildcards or filter clauses; for example a*(b)
                // becomes a\2a\28b\29. Backslash itself is escaped so that an escape sequence
                // already in the input stays literal text.
                switch (ch)
                {
                    case '\\': sb.Append("\\5c"); break;
                    case '*': sb.Append("\\2a"); break;
                    case '(': sb.Append("\\28"); break;
                    case ')': sb.Append("\\29"); break;
                    case '\0': sb.Append("\\00"); break;
                    default: sb.Append(ch); break;
                }
            }
            return sb.ToString();
        }

    }
}
