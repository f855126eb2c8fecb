/*
 * Authenticates a user name and password against a school's configured LDAP directory servers.
 * LDAPDetailGet loads one user's directory settings from the database and decrypts the primary and
 * secondary server addresses. LDAPAuthenticate then binds against the primary server, and moves to
 * the secondary one when the primary fails for a reason other than rejected credentials.
 * LDAPConnect picks the bind method from ldap_type: search-then-bind for eDirectory, a
 * DirectoryEntry bind plus uid search for Domino, or a direct bind for every other type.
 * Connections use port 636 with encryption unless the ldap_port app setting is exactly "389".
 */
using System;
using System.Configuration;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using sellaRel.nTools;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nDalExceptions;
using clEnum;
using System.Linq;
using System.DirectoryServices.Protocols;
using System.Net;

namespace sellaRel.nSecurity
{
    /// <summary>
    /// An instance carries one user's directory settings. LDAPAuthenticate reads ldap_primary,
    /// ldap_secondary, ldap_type and ldap_searchbase, so these must be filled in (normally by
    /// LDAPDetailGet) before it is called.
    /// </summary>
    public class LDAP
    {
        /// <summary>
        /// Known credential-rejection messages joined by commas. Callers test
        /// LDAPInvalidCredentials.IndexOf(message) &gt;= 0, which asks whether the exception
        /// message occurs anywhere inside this string. A message equal to one entry, any substring
        /// of the whole, or an empty message counts as a rejected password rather than a server
        /// fault.
        /// </summary>
        public const string LDAPInvalidCredentials = "The supplied credential is invalid.,Authentication is inappropriate.,The user has insufficient access rights.,Unknown authentication error occurred.";

        private int _user_id;
        public int user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }

        private bool _ldap_ind;
        public bool ldap_ind
        {
            get { return _ldap_ind; }
            set { _ldap_ind = value; }
        }

        /// <summary>
        /// First server tried. It is stored encrypted and decrypted by LDAPDetailGet, then used as
        /// the host part of "host:port".
        /// </summary>
        private string _ldap_primary;
        public string ldap_primary
        {
            get { return _ldap_primary; }
            set { _ldap_primary = value; }
        }

        /// <summary>
        /// Fallback server address. When it is null or empty, LDAPAuthenticate rethrows primary
        /// server faults instead of retrying.
        /// </summary>
        private string _ldap_secondary;
        public string ldap_secondary
        {
            get { return _ldap_secondary; }
            set { _ldap_secondary = value; }
        }

        /// <summary>
        /// Selects the branch in LDAPConnect. LDAPEDIR, LDAPDOMINO and LDAPGENERIC each have their
        /// own handling; any other value binds with the plain user name.
        /// </summary>
        private cEnum.IntgVendor _ldap_type;
        public cEnum.IntgVendor ldap_type
        {
            get { return _ldap_type; }
            set { _ldap_type = value; }
        }

        private string _ldap_signin_message;
        public string ldap_signin_message
        {
            get { return _ldap_signin_message; }
            set { _ldap_signin_message = value; }
        }

        /// <summary>
        /// Base DN. It is the search root for eDirectory and the suffix of the generic bind DN;
        /// when it is null or empty, generic servers get a bare "uid=user".
        /// </summary>
        private string _ldap_searchbase;
        public string ldap_searchbase
        {
            get { return _ldap_searchbase; }
            set { _ldap_searchbase = value; }
        }

        private int _role_id;
        public int role_id
        {
            get { return _role_id; }
            set { _role_id = value; }
        }

        private string _role_xml;
        public string role_xml
        {
            get { return _role_xml; }
            set { _role_xml = value; }
        }

        private bool _ldap_shared_email;
        public bool ldap_shared_email
        {
            get { return _ldap_shared_email; }
            set { _ldap_shared_email = value; }
        }

        /// <summary>
        /// Overwritten by LDAPDetailGet with its SchoolID argument after the row is mapped.
        /// </summary>
        private int _school_id;
        public int school_id
        {
            get { return _school_id; }
            set { _school_id = value; }
        }

        /// <summary>
        /// Reads the settings row for UserID from the school's database provider (the second
        /// argument is passed as an empty string) and maps it onto a new LDAP through
        /// cCBO.FillType. When a row comes back, school_id is set and each non-empty server address
        /// is decrypted with TripleDES. A null result is returned as is, and empty addresses stay
        /// empty.
        /// </summary>
        public static LDAP LDAPDetailGet(int SchoolID, int UserID)
        { 
            cLogger.LogBLAction(SchoolID, 0, "LDAPDetailGet",cEnum.ActionType.READ);

            var ldap = cCBO.FillType<LDAP>(DbProviderFactory.GetDbProvider(SchoolID).LDAPDetailGet(UserID, string.Empty));

            if (ldap != null)
            {
                ldap.school_id = SchoolID;

                if ((ldap.ldap_primary != null) && (ldap.ldap_primary.Length > 0))
                {
                    ldap.ldap_primary = cEncryption.DecryptTripleDES(ldap.ldap_primary); 
                }

                if ((ldap.ldap_secondary != null) && (ldap.ldap_secondary.Length > 0))
                {
                    ldap.ldap_secondary = cEncryption.DecryptTripleDES(ldap.ldap_secondary);
                }
            }
            return ldap;
        }

        /// <summary>
        /// Returns true only when a bind as this user completes. A null or empty password returns
        /// false before any server is contacted, because an LDAP bind with an empty password can be
        /// accepted as an unauthenticated bind. A credential rejection returns false. Any other
        /// primary failure is retried on the secondary server when one is set; otherwise it
        /// surfaces as cBLException.
        /// </summary>
        public bool LDAPAuthenticate(string UserName, string Password)
        {
            bool SignInclean = false;

            if (string.IsNullOrEmpty(Password))
            {
                return SignInclean;
            }

            try
            {
                // The inner handler turns a credential rejection into false and rewraps every
                // other error, so the outer handler can decide on failover. The message text is
                // carried over unchanged, and the outer IndexOf test depends on that.
                try
                {
                    SignInclean = LDAPConnect(this.ldap_primary, UserName, Password);
                }
                catch (Exception pex)
                {
                    if (LDAPInvalidCredentials.IndexOf(pex.Message) >= 0)
                    {
                        SignInclean = false;
                    }
                    else
                    {
                        throw new cBLException(pex.Message);
                    }
                }            
            }
            catch (Exception ex)
            {
                // With no secondary configured, the primary fault is surfaced with its original
                // message.
                if (string.IsNullOrEmpty(this.ldap_secondary))
                {
                    throw new cBLException(ex.Message);
                }
                else
                {
                    // The secondary is contacted only for faults that are not credential
                    // rejections, so a refused password is never retried on another server.
                    if (LDAPInvalidCredentials.IndexOf(ex.Message) < 0)
                    {
                        try
                        {
                            // The secondary's result replaces the primary's. A rejection here
                            // gives false; other errors reach the caller as cBLException.
                            SignInclean = LDAPConnect(this.ldap_secondary, UserName, Password);
                        }
                        catch (Exception pex)
                        {
                            if (LDAPInvalidCredentials.IndexOf(pex.Message) >= 0)
                            {
                                SignInclean = false;
                            }
                            else
                            {
                                throw new cBLException(pex.Message);
                            }                        
                        }

                    }
                    else
                    {
                        SignInclean = false;
                    }
                }
            }

            return SignInclean;
        }

        /// <summary>
        /// Makes one bind attempt against lPath and returns true when it completes. Refused
        /// credentials come back as exceptions from Bind, not as false. eDirectory and Domino are
        /// delegated to their own methods. The remaining branch builds an LdapConnection itself and
        /// disposes it in the finally block whether or not the bind throws.
        /// </summary>
        private bool LDAPConnect(string lPath, string lUser, string lPwd)
        {        
            System.DirectoryServices.Protocols.LdapConnection ldConn = null;
            bool pRtn = false;
            try
            {
                if (this.ldap_type == cEnum.IntgVendor.LDAPEDIR)
                {
                    pRtn = LdapAuthConnectEdirectory(lPath, lUser, lPwd);                       
                }
                else if (this.ldap_type == cEnum.IntgVendor.LDAPDOMINO)
                {
                    pRtn = LdapAuthConnectDomino(lPath, lUser, lPwd);                            
                }
                else
                {
                    // A missing ldap_port setting, or any value other than exactly "389", keeps
                    // port 636.
                    string lsPort = "636";
                    if (System.Configuration.ConfigurationManager.AppSettings["ldap_port"] == "389")
                    {
                        lsPort = "389";
                    }                

                    ldConn = new LdapConnection(lPath + ":" + lsPort);
                    string uid = "";
                    // Generic servers get a Basic bind with a built DN; for example, user jdoe and
                    // search base o=school give uid=jdoe,cn=users,o=school. Other types keep the
                    // default AuthType and pass the user name unchanged.
                    if (this.ldap_type == cEnum.IntgVendor.LDAPGENERIC)
                    {
                        ldConn.AuthType = System.DirectoryServices.Protocols.AuthType.Basic;
                        if (!string.IsNullOrEmpty(this.ldap_searchbase))
                        {
                            uid = "uid=" + lUser + ",cn=users," + this.ldap_searchbase;
                        }
                        else
                        {
                            uid = "uid=" + lUser;
                        }
                    }
                    else
                    {
                        uid = lUser;
                    }

                    NetworkCredential ldCred = new NetworkCredential(uid, lPwd);

                    ldConn.Credential = ldCred;
                    ldConn.Timeout = new System.TimeSpan(0, 0, 5);
                    // SSL is switched on only for port 636, so the 389 setting binds over plain
                    // LDAP.
                    if (lsPort == "636")
                    {
                        ldConn.SessionOptions.SecureSocketLayer = true;
                    }
                    ldConn.SessionOptions.ProtocolVersion = (int)cEnum.LdapVersion.ver3;
                    // Bind throws when the server refuses the credentials. That exception's
                    // message is what LDAPAuthenticate compares against LDAPInvalidCredentials.
                    ldConn.Bind();
                    pRtn = true;
                }
            }
            finally
            {
                if (ldConn != null)
                {
                    ldConn.Dispose();
                }
            }
            return pRtn;
        }

        /// <summary>
        /// Search-then-bind. It binds anonymously, looks for a person entry whose cn equals the
        /// escaped user name under ldap_searchbase, then rebinds as that entry's distinguished name
        /// with the given password. It returns false when the search finds zero entries or several,
        /// so an ambiguous cn never authenticates. A refused password throws from the second Bind.
        /// </summary>
        private bool LdapAuthConnectEdirectory(
            string lPath,
            string lUser,
            string lPwd)
        {
            LdapConnection ldConn = null;
            try
            {
                string lsSearch;

                string lsPort = "636";
                if (System.Configuration.ConfigurationManager.AppSettings["ldap_port"] == "389")
                {
                    lsPort = "389";
                }

                ldConn = new LdapConnection(lPath + ":" + lsPort);
                ldConn.AuthType = System.DirectoryServices.Protocols.AuthType.Basic;

                // The empty credential makes the first bind anonymous, so the server has to permit
                // anonymous searches for the lookup to find anything.
                NetworkCredential ldCred = new NetworkCredential();
                ldConn.Credential = ldCred;
                ldConn.Timeout = new System.TimeSpan(0, 0, 5);
                if (lsPort == "636")
                {
                    ldConn.SessionOptions.SecureSocketLayer = true;
                }
                ldConn.SessionOptions.ProtocolVersion = (int)cEnum.LdapVersion.ver3;
                ldConn.Bind();

                // Escaping keeps characters such as * or ( in the user name from changing the
                // filter's meaning.
                lsSearch = "(&(objectClass=person)(cn=" + EscapeLdapFilterValue(lUser) + "))";

                // Subtree scope searches the whole tree beneath the search base, not just its
                // direct children.
                SearchRequest searchRequest = new SearchRequest(
                         this.ldap_searchbase,
                         lsSearch, System.DirectoryServices.Protocols.SearchScope.Subtree,
                         new string[0]
                      );

                SearchResponse response = (SearchResponse)ldConn.SendRequest(searchRequest);

                if (response.Entries.Count == 1)
                {
                    SearchResultEntry entry = response.Entries[0];

                    string userFound = entry.DistinguishedName;
                    if (string.IsNullOrEmpty(lPwd)) return false; //an empty password would be an unauthenticated bind
                    ldConn.Credential = new NetworkCredential(userFound, lPwd);
                    ldConn.Bind();
                    //the above bind would throw an exception if the credentials are invalid
                    //otherwise, the user has been successfully authenticated
                    return true;
                }
                else
                {
                    return false;
                }

            }
            finally
            {
                // Runs on every path, including the early returns and exceptions thrown by Bind or
                // SendRequest.
                if (ldConn != null)
                {
                    ldConn.Dispose();
                    ldConn = null;
                }
            }
        }

        /// <summary>
        /// Binds through System.DirectoryServices with the user's own name and password, using
        /// AuthenticationTypes.Encryption on port 636 and None on 389. It then searches below the
        /// bound entry for uid equal to the escaped user name. It returns false if nothing matches
        /// and true otherwise; bad credentials throw rather than return.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId="obj")]
        private bool LdapAuthConnectDomino(
            string lPath,
            string lUser,
            string lPwd)
        {
            System.DirectoryServices.DirectoryEntry ldConn = null;
            try
            {
                System.DirectoryServices.AuthenticationTypes vAuthTypes = System.DirectoryServices.AuthenticationTypes.Encryption;
                string lsPort = "636";
                if (System.Configuration.ConfigurationManager.AppSettings["ldap_port"] == "389")
                {
                    lsPort = "389";
                    vAuthTypes = System.DirectoryServices.AuthenticationTypes.None;
                }

                string server = "LDAP://" + lPath + ":" + lsPort;
                
                ldConn = new System.DirectoryServices.DirectoryEntry(
                      server,  
                      lUser,
                      lPwd,
                      vAuthTypes
                    );

                // The value itself is not needed. Reading NativeObject is what makes
                // DirectoryEntry connect and bind, so without this line authentication would only
                // happen at the search.
                object nativeObject = ldConn.NativeObject;

                System.DirectoryServices.DirectorySearcher search =
                       new System.DirectoryServices.DirectorySearcher(ldConn);
                search.Filter = "(uid=" + EscapeLdapFilterValue(lUser) + ")";
                System.DirectoryServices.SearchResult inRetObjs = search.FindOne();

                if (inRetObjs == null)
                {
                    return false;
                }
            }            
            finally
            {
                if (ldConn != null)
                {
                    ldConn.Dispose();
                    ldConn = null;
                }
            }

            return true;
        }

        /// <summary>
        /// Escapes a value for use inside an LDAP search filter. Backslash, *, (, ) and NUL are
        /// each replaced by a backslash and two hex digits, and all other characters pass through.
        /// Null or empty input is returned unchanged. Example: a*b(c) becomes a\2ab\28c\29.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            StringBuilder escaped = new StringBuilder();
            foreach (char ch in value)
            {
                switch (ch)
                {
                    case '\\':
                        escaped.Append("\\5c");
                        break;
                    case '*':
                        escaped.Append("\\2a");
                        break;
                    case '(':
                        escaped.Append("\\28");
                        break;
                    case ')':
                        escaped.Append("\\29");
                        break;
                    case '\0':
                        escaped.Append("\\00");
                        break;
                    default:
                        escaped.Append(ch);
                        break;
                }
            }
            return escaped.ToString();
        }
    }
}
