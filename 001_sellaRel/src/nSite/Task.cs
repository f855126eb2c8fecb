/*
 * Holds a name and a URL as two plain string properties with no validation; both start null.
 */
namespace sellaRel.nSite
{
    public partial class whConsole
    {
        public class Task
        {
            private string _Name;
            public string Name { get { return _Name; } set { _Name = value; } }

            private string _Url;
            public string Url { get { return _Url; } set { _Url = value; } }
        }
    }
}
