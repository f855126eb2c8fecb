/*
 * Wraps calls to the Veracross web service for one school. The constructor keeps an API credential
 * and the school's authenticate URL. IsValidVcUser posts a user's name and password to that URL
 * and reports whether the XML reply's /auth/status reads success. TryTwice runs a gateway function
 * and repeats it once after a socket-level failure, updating static success, call and timing
 * counters shared by all instances.
 */
using System;
using System.Text;
using System.Net;
using System.Xml;
using clEnum;
using System.DirectoryServices.Protocols;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace sellaRel.nSecurity.VC_Service_Crap
{
    public class cVeracrossGateway
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private readonly string _vcUsername;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private readonly string _vcPassword;

    private const string _vcFacultyApi = "faculty_staff.xml";
        private const string _vcHouseholdApi = "households.xml";
        private const string _vcStudentApi = "students.xml";
        private const string _vcRelationApi = "related_people.xml";
        private const string _vcParentApi = "parents.xml";

        private const string _vcApiRoot = "https://www.veracross.com/api/public/";
        private readonly string _vcAuthUrl;

        private readonly NetworkCredential _vcApiCred;

        /// <summary>
        /// The shape TryTwice accepts: one argument of type U and a result of type T.
        /// </summary>
        private delegate T gatewayFcn<T, U>(U p);

        public cVeracrossGateway(string vcSchoolCode, string vcUsername, string vcPassword)
        {
            _vcUsername = vcUsername;
            _vcPassword = vcPassword;

            _vcAuthUrl = string.Format("https://portals.veracross.com/{0}/authenticate", vcSchoolCode);

            _vcApiCred = new NetworkCredential(vcUsername, vcPassword);
        }

        /// <summary>
        /// Has the certificate-validation callback shape and accepts a server certificate only when
        /// no SSL policy errors were reported.
        /// </summary>
        private bool AllowAllTraffic(object sender, 
            X509Certificate certificate, 
            X509Chain chain, 
            SslPolicyErrors sslpolicyerrors)
        {
            return sslpolicyerrors == SslPolicyErrors.None;
        }
        
        //Veracross has been spazzing out lately, causing us to have to try twice
        //This is documenting how long we have to keep this crap in the code....hum...
        private T TryTwice<T,U>(gatewayFcn<T, U> gateway, U p)
        {
            // Calls gateway once. If that throws an InvalidOperationException whose inner
            // exception is a WebException whose own inner exception is a SocketException, it calls
            // gateway again and lets that second result or exception stand. Any other failure is
            // rethrown as is.
            DateTime tStartTime = DateTime.Now;

            try
            {
                CountFirstSucceeds++;
                return gateway(p);
            }
            catch (InvalidOperationException ex)
            {
                // The counters change before the inner exceptions are checked, so a failure that
                // is then rethrown is still counted under CountSecondSucceeds.
                CountFirstSucceeds--;
                CountSecondSucceeds++;

                var innerEx = ex.InnerException;
                if (innerEx == null || !(innerEx is WebException))
                    throw;

                var innerInnerEx = innerEx.InnerException;
                if (innerInnerEx == null || !(innerInnerEx is System.Net.Sockets.SocketException))
                    throw;

                return gateway(p);
            }
            finally
            {
                // Runs after success and failure alike, so a retried call adds the time of both
                // attempts but counts as one call.
                TimeSpentInApi += (DateTime.Now - tStartTime);
                CallsToApi++;
            }
        }

        public static long CountFirstSucceeds = 0, CountSecondSucceeds = 0;
        public static TimeSpan TimeSpentInApi = new TimeSpan();
        public static int CallsToApi = 0;

        /// <summary>
        /// Returns true when the status text equals success, ignoring case. A reply that is not XML
        /// makes LoadXml throw. A reply without /auth/status gives a null node, and reading
        /// InnerText then throws.
        /// </summary>
        public bool IsValidVcUser(string username, string password)
        {
            var aXml = GetVcAuthenticateXml(username, password);
            var aDoc = new XmlDocument();
            aDoc.LoadXml(aXml);
            var veracrossStatus = aDoc.SelectSingleNode("/auth/status");
            Console.Out.WriteLine("status = " + veracrossStatus.InnerText);
            return string.Compare(veracrossStatus.InnerText, "success", true) == 0;
        }

        private string GetVcAuthenticateXml(string username, string password)
        {
            // Both values are URL-encoded so characters such as & or = in a password cannot split
            // the form body.
            var postData = "username=" + System.Web.HttpUtility.UrlEncode(username) + "&password=" + System.Web.HttpUtility.UrlEncode(password);
            Console.Out.WriteLine(_vcAuthUrl);
            using (var client = new WebClient())
            {
                client.Headers.Add(HttpRequestHeader.ContentType, "application/x-www-form-urlencoded");
                // The gateway's own credential is offered for HTTP authentication, while the
                // user's name and password travel only in the body.
                client.Credentials = _vcApiCred;
                // The body is plain ASCII once URL-encoded. The reply is decoded as ASCII too, so
                // any non-ASCII bytes in it come back as '?'.
                var enc = Encoding.ASCII.GetBytes(postData);
                var byteArrayResult = client.UploadData(_vcAuthUrl, "POST", enc);
                var result = System.Text.Encoding.ASCII.GetString(byteArrayResult);
                Console.Out.WriteLine(result);
                return result;
            }
        }
    }
}
