/*
 * Checks a user's login against the school's hosted authentication portal by form-posting the
 * username and password and reading the status element of the XML reply. The constructor builds
 * the portal address from the school code and keeps an account credential that every request also
 * carries. A retry helper runs a call once more when it fails on a socket-level network error, and
 * records call counts and elapsed time in static counters. Defining CODE_ANALYSIS keeps the
 * SuppressMessage attributes in the build.
 */
#define CODE_ANALYSIS

using System;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace sellaRel.nSecurity.VC_Service_Crap {
    /// <summary>
    /// Access Veracross using their XML API
    /// </summary>
    public class cVeracrossGateway {

        #region Constants

        private const string _vcFacultyApi = "faculty_staff.xml";
        private const string _vcHouseholdApi = "households.xml";
        private const string _vcStudentApi = "students.xml";
        private const string _vcRelationApi = "related_people.xml";
        private const string _vcParentApi = "parents.xml";

        private const string _vcApiRoot = "https://www.veracross.com/api/public/";
        #endregion

        #region Password Authentication

        private readonly string _vcAuthUrl;
        private readonly System.Net.NetworkCredential _vcApiCred;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private readonly string _vcUsername;

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private readonly string _vcPassword;
        #endregion


        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public cVeracrossGateway(string vcSchoolCode, string vcUsername, string vcPassword) {
            _vcUsername = vcUsername;
            _vcPassword = vcPassword;
            // The school code becomes the path segment just before "authenticate", so one gateway
            // instance serves exactly one school.
            _vcAuthUrl = String.Format("https://portals.veracross.com/{0}/authenticate", vcSchoolCode); // credentials sent via HTTPS!
            _vcApiCred = new System.Net.NetworkCredential(vcUsername, vcPassword);
        }

        #endregion


        #region Call API with Retry

        /// <summary>
        /// These counters are static, so they total activity across every gateway instance in the
        /// process.
        /// </summary>
        public static Int64 CountFirstSucceeds = 0;
        public static Int64 CountSecondSucceeds = 0;
        public static TimeSpan TimeSpentInApi = new TimeSpan();
        public static int CallsToApi = 0;

        private delegate T gatewayFcn<out T, in U>(U p);


        /// <summary>
        /// If it fails the first time, re-run a second time. Start to track failures.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        private T TryTwice<T, U>(gatewayFcn<T, U> gateway, U p) {
            T response;
            DateTime start = DateTime.Now;
            try {
                // The counter is raised before the call and lowered again in the catch, so it ends
                // up counting only calls that succeed on the first try.
                CountFirstSucceeds++;
                response = gateway(p);
            }
            catch (InvalidOperationException ox) {   // First time failed, retry
                CountFirstSucceeds--;
                CountSecondSucceeds++;
                var innerException = ox.InnerException;
                // A retry happens only when the error chain is InvalidOperationException, then
                // WebException, then SocketException. Any other failure is rethrown with its
                // original stack, and an exception from the second attempt propagates to the
                // caller.
                if (innerException != null && innerException is WebException) {
                    var secondInnerException = innerException.InnerException;
                    if (secondInnerException != null && secondInnerException is System.Net.Sockets.SocketException) {
                        response = gateway(p);
                    }
                    else {
                        throw;
                    }
                }
                else {
                    throw;
                }
            }
            finally {
                // This runs even when both attempts fail, and it records one call and the total
                // time, retry included.
                TimeSpentInApi += (DateTime.Now - start);
                CallsToApi++;
            }

            return response;
        }

        #endregion


        #region Authentication

        /// <summary>
        /// The reply's /auth/status text is compared to "success" ignoring case. A malformed reply
        /// makes LoadXml throw, and a reply without that node leaves statusNode null.
        /// </summary>
        public bool IsValidVcUser(string username, string password) {
            string authenticateXmlText = GetVcAuthenticateXml(username, password);

            var xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(authenticateXmlText);
            XmlNode statusNode = xmlDoc.SelectSingleNode("/auth/status");
            Console.Out.WriteLine("status = " + statusNode.InnerText);

            return string.Compare(statusNode.InnerText, "success", true) == 0;
        }

        private string GetVcAuthenticateXml(string username, string password) {
            string authUrl = _vcAuthUrl;
            // URL-encoding keeps '&' and '=' inside a credential from splitting the form fields.
            // For example, the password "a&b" is sent as "a%26b". The encoded body is plain ASCII,
            // which is why ASCII encoding below is enough.
            string request = string.Format("username={0}&password={1}", WebUtility.UrlEncode(username), WebUtility.UrlEncode(password));

            Console.Out.WriteLine(authUrl);

            using (var wc = new System.Net.WebClient()) {
                wc.Headers.Add(HttpRequestHeader.ContentType, "application/x-www-form-urlencoded");
                // The stored account credential is supplied only if the server issues an
                // authentication challenge. The user being checked travels in the form body.
                wc.Credentials = _vcApiCred;
                byte[] postArray = Encoding.ASCII.GetBytes(request);
                byte[] responseArray = wc.UploadData(authUrl, "POST", postArray);
                string response = Encoding.ASCII.GetString(responseArray);
                Console.Out.WriteLine(response);
                return response;
            }
        }

        #endregion
    }
}
