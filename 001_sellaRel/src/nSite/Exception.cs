/*
 * Holds the details of one recorded error as plain settable values, plus a helper that strips
 * unprintable characters from text.
 */
using System;
using quateBex;

namespace sellaRel.nSite
{
    public partial class whConsole
    {
        /// <summary>
        /// Inside whConsole, an unqualified Exception resolves to this nested class rather than
        /// System.Exception; it does not derive from it and cannot be thrown.
        /// </summary>
        public class Exception
        {
            private string _Message;
            public string Message { get { return _Message; } set { _Message = value; } }

            private string _Id;
            public string Id { get { return _Id; } set { _Id = value; } }

            private int _SchoolId;
            public int SchoolId { get { return _SchoolId; } set { _SchoolId = value; } }

            private string _StackTrace;
            public string StackTrace { get { return _StackTrace; } set { _StackTrace = value; } }

            /// <summary>
            /// The date is kept as text, so no format or time zone is enforced here.
            /// </summary>
            private string _ExceptionDate;
            public string ExceptionDate { get { return _ExceptionDate; } set { _ExceptionDate = value; } }

            private int _Count;
            public int Count { get { return _Count; } set { _Count = value; } }

            private string _Platform;
            public string Platform { get { return _Platform; } set { _Platform = value; } }

            private string _Browser;
            public string Browser { get { return _Browser; } set { _Browser = value; } }

            private string _WebServer;
            public string WebServer { get { return _WebServer; } set { _WebServer = value; } }

            private string _IpAddress;
            public string IpAddress { get { return _IpAddress; } set { _IpAddress = value; } }

            private string _PodiumContext;
            public string PodiumContext { get { return _PodiumContext; } set { _PodiumContext = value; } }

            private string _FormValues;
            public string FormValues { get { return _FormValues; } set { _FormValues = value; } }

            /// <summary>
            /// Removes every character outside printable ASCII (space through tilde) except line
            /// feed and carriage return, so tabs are removed too. For example, "Ab" followed by a
            /// tab and then "cé" gives "Abc". A null input makes Regex.Replace throw
            /// ArgumentNullException.
            /// </summary>
            public static string CleanHtml(string input)
            {
                System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex("[^\\x20-\\x7E\\n\\r]", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                return rgx.Replace(input, "");
            }
        }
    }
}
