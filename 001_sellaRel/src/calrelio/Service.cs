/*
 * The SOAP client of the web service: each method sends one request and returns the answer.
 * Part of the client of the "calrelio" web reference: the staff-level web service whose address is
 * the setting sellaRel_calrelio_Service (My/Settings.Designer.cs).
 */
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace sellaRel.calrelio
{
    /// <summary>
    /// The binding name and namespace tie this client to the service's SOAP description. Ns is also
    /// the XML namespace of the Role, School, User, UserPasswordRules and Authentication types, so
    /// the two must change together.
    /// </summary>
    [WebServiceBinding(Name = "ServiceSoap", Namespace = Ns)]
    public class Service : SoapHttpClientProtocol
    {
        private const string Ns = "http://webservice.torbera.com/api/Apollo/";

        /// <summary>
        /// The endpoint is read from the application settings each time a client is made. A caller
        /// can still point a single instance elsewhere by setting Url afterwards.
        /// </summary>
        public Service()
        {
            Url = global::My.Settings.Default.sellaRel_calrelio_Service;
        }

        /// <summary>
        /// Every method here follows one pattern. The SOAPAction is Ns plus the operation name, the
        /// wrapped request element is named after the method and its children after the parameters,
        /// and Invoke finds the method by the name string. Renaming a method or a parameter, or
        /// reordering the object array against the signature, changes or breaks the message.
        /// </summary>
        [SoapDocumentMethod(Ns + "WHImpersonateUserRolesGet", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public Role[] WHImpersonateUserRolesGet(int schoolId, int userId)
        {
            // Invoke returns the response values as an array whose first item is the return value,
            // so the cast fails at run time if the service answers with another type. SOAP faults
            // and transport failures come out of Invoke as exceptions, not as an empty result.
            return (Role[])Invoke("WHImpersonateUserRolesGet", new object[] { schoolId, userId })[0];
        }

        /// <summary>
        /// Keyed on the master user id alone, while WHDemoSchoolsGet takes no argument; both return
        /// School arrays.
        /// </summary>
        [SoapDocumentMethod(Ns + "WHSchoolsGet", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public School[] WHSchoolsGet(int masterUserId)
        {
            return (School[])Invoke("WHSchoolsGet", new object[] { masterUserId })[0];
        }

        /// <summary>
        /// An empty parameter array still sends the wrapper element, just with no children.
        /// </summary>
        [SoapDocumentMethod(Ns + "WHDemoSchoolsGet", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public School[] WHDemoSchoolsGet()
        {
            return (School[])Invoke("WHDemoSchoolsGet", new object[0])[0];
        }

        /// <summary>
        /// Void operations go through Invoke and drop its result array, so only an exception tells
        /// the caller that the call failed.
        /// </summary>
        [SoapDocumentMethod(Ns + "WHSchoolFavoriteAdd", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void WHSchoolFavoriteAdd(int schoolId, int masterUserId)
        {
            Invoke("WHSchoolFavoriteAdd", new object[] { schoolId, masterUserId });
        }

        [SoapDocumentMethod(Ns + "WHSchoolFavoriteRemove", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void WHSchoolFavoriteRemove(int schoolId, int masterUserId)
        {
            Invoke("WHSchoolFavoriteRemove", new object[] { schoolId, masterUserId });
        }

        [SoapDocumentMethod(Ns + "WHDemoUsersGet", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public User[] WHDemoUsersGet()
        {
            return (User[])Invoke("WHDemoUsersGet", new object[0])[0];
        }

        [SoapDocumentMethod(Ns + "WHImpersonateUsersGet", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public User[] WHImpersonateUsersGet(int schoolId, int masterUserId)
        {
            return (User[])Invoke("WHImpersonateUsersGet", new object[] { schoolId, masterUserId })[0];
        }

        [SoapDocumentMethod(Ns + "WHImpersonateUsersFind", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public User[] WHImpersonateUsersFind(int schoolId, int masterUserId, string filter)
        {
            // Takes the same arguments as WHImpersonateUsersGet plus the filter text, which is
            // sent as given; this client does no matching of its own.
            return (User[])Invoke("WHImpersonateUsersFind", new object[] { schoolId, masterUserId, filter })[0];
        }

        [SoapDocumentMethod(Ns + "WHImpersonateUsersQuickList", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public User[] WHImpersonateUsersQuickList(int schoolId, int masterUserId)
        {
            return (User[])Invoke("WHImpersonateUsersQuickList", new object[] { schoolId, masterUserId })[0];
        }

        /// <summary>
        /// The three ids go in the order school, master user, user, as in the remove and recent-add
        /// calls below. Swapping two of these ints still compiles but sends the wrong ids.
        /// </summary>
        [SoapDocumentMethod(Ns + "WHImpersonateUserFavoriteAdd", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void WHImpersonateUserFavoriteAdd(int schoolId, int masterUserId, int userId)
        {
            Invoke("WHImpersonateUserFavoriteAdd", new object[] { schoolId, masterUserId, userId });
        }

        [SoapDocumentMethod(Ns + "WHImpersonateUserFavoriteRemove", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void WHImpersonateUserFavoriteRemove(int schoolId, int masterUserId, int userId)
        {
            Invoke("WHImpersonateUserFavoriteRemove", new object[] { schoolId, masterUserId, userId });
        }

        [SoapDocumentMethod(Ns + "WHImpersonateUserRecentAdd", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void WHImpersonateUserRecentAdd(int schoolId, int masterUserId, int userId)
        {
            Invoke("WHImpersonateUserRecentAdd", new object[] { schoolId, masterUserId, userId });
        }

        [SoapDocumentMethod(Ns + "WHUserPasswordRulesGet", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public UserPasswordRules WHUserPasswordRulesGet(int userId)
        {
            return (UserPasswordRules)Invoke("WHUserPasswordRulesGet", new object[] { userId })[0];
        }

        /// <summary>
        /// Both hash strings are sent as given, and the service's integer answer is returned
        /// unchanged; this client does no hashing.
        /// </summary>
        [SoapDocumentMethod(Ns + "WHUserPasswordUpdate", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int WHUserPasswordUpdate(int userId, string currentPasswordHash, string newPasswordHash, int check, int createdByUserId)
        {
            return (int)Invoke("WHUserPasswordUpdate", new object[] { userId, currentPasswordHash, newPasswordHash, check, createdByUserId })[0];
        }

        /// <summary>
        /// pWord is sent as passed, and the bool reply is returned without further checks.
        /// </summary>
        [SoapDocumentMethod(Ns + "WHAuthenticateUserGet", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool WHAuthenticateUserGet(int userId, string pWord)
        {
            return (bool)Invoke("WHAuthenticateUserGet", new object[] { userId, pWord })[0];
        }

        /// <summary>
        /// The six values go in signature order; result is an int passed through as given.
        /// </summary>
        [SoapDocumentMethod(Ns + "WHAuthenticateUserLog", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void WHAuthenticateUserLog(int schoolId, int userId, string userName, int result, string clientIP, string serverName)
        {
            Invoke("WHAuthenticateUserLog", new object[] { schoolId, userId, userName, result, clientIP, serverName });
        }

        /// <summary>
        /// Unlike WHAuthenticateUserGet, which takes a user id, this lookup takes only the user
        /// name.
        /// </summary>
        [SoapDocumentMethod(Ns + "WHValidateUserGet", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public Authentication WHValidateUserGet(string userName)
        {
            return (Authentication)Invoke("WHValidateUserGet", new object[] { userName })[0];
        }
    }
}
