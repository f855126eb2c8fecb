/*
 * Carries console session state as plain properties with no logic: the active school and user, the
 * signed-in master user, impersonation and display flags, server and database names, and the lists
 * of schools, loaded controls and tasks. Until they are assigned, booleans are false, ints are 0,
 * and strings, lists and the collection are null.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace sellaRel.nSite
{
    public partial class whConsole
    {
        public class MetaData
        {
            private bool _AllowMini;
            public bool AllowMini { get { return _AllowMini; } set { _AllowMini = value; } }
        
            private bool _AllowConsole;
            public bool AllowConsole { get { return _AllowConsole; } set { _AllowConsole = value; } }

            /// <summary>
            /// Display mode is a bare int, and no allowed values are defined or checked here.
            /// </summary>
            private int _DisplayMode;
            public int DisplayMode { get { return _DisplayMode; } set { _DisplayMode = value; } }

            private int _SchoolId;
            public int SchoolId { get { return _SchoolId; } set { _SchoolId = value; } }

            private string _SchoolName;
            public string SchoolName { get { return _SchoolName; } set { _SchoolName = value; } }

            /// <summary>
            /// Master user and current user are separate id and name pairs, and ImpersonateOn is an
            /// independent flag; nothing in this class keeps the three consistent.
            /// </summary>
            private int _MasterUserId;
            public int MasterUserId { get { return _MasterUserId; } set { _MasterUserId = value; } }

            private string _MasterUserName;
            public string MasterUserName { get { return _MasterUserName; } set { _MasterUserName = value; } }

            private int _UserId;
            public int UserId { get { return _UserId; } set { _UserId = value; } }

            private string _UserName;
            public string UserName { get { return _UserName; } set { _UserName = value; } }

            private bool _ImpersonateOn;
            public bool ImpersonateOn { get { return _ImpersonateOn; } set { _ImpersonateOn = value; } }

            private string _CurrentServer;
            public string CurrentServer { get { return _CurrentServer; } set { _CurrentServer = value; } }

            private string _CurrentDatabase;
            public string CurrentDatabase { get { return _CurrentDatabase; } set { _CurrentDatabase = value; } }

            private List<School> _Schools;
            public List<School> Schools { get { return _Schools; } set { _Schools = value; } }

            /// <summary>
            /// Kept as an opaque string, which nothing here parses or validates.
            /// </summary>
            private string _pdViewState;
            public string pdViewState { get { return _pdViewState; } set { _pdViewState = value; } }

            /// <summary>
            /// Names of loaded controls held as a StringCollection, which allows duplicates and
            /// null entries.
            /// </summary>
            private StringCollection _LoadedControls;
            public StringCollection LoadedControls { get { return _LoadedControls; } set { _LoadedControls = value; } }

            private bool _DisableTimeout;
            public bool DisableTimeout { get { return _DisableTimeout; } set { _DisableTimeout = value; } }

            private bool _WebappMode;
            public bool WebappMode { get { return _WebappMode; } set { _WebappMode = value; } }

            /// <summary>
            /// Each Task is a name and a URL pair.
            /// </summary>
            private List<Task> _Tasks;
            public List<Task> Tasks { get { return _Tasks; } set { _Tasks = value; } }

            private bool _isLoggedIn;
            public bool isLoggedIn { get { return _isLoggedIn; } set { _isLoggedIn = value; } }

            /// <summary>
            /// Server level is a bare int, and no range is checked here.
            /// </summary>
            private int _ServerLevel;
            public int ServerLevel { get { return _ServerLevel; } set { _ServerLevel = value; } }
        }
    }
}
