/*
 * Pairs an integration object type with a create-window class name; the name starts as an empty
 * string, so it reads as empty rather than null until set.
 */
using System.Data.SqlClient;
using System.Web.Configuration;
using quateBex;
using System.Security;
using sellaRel.nBlExceptions;
using clEnum;

namespace sellaRel.nAuthorization
{
    public class VendorObjectItem
    {
        public cEnum.eType intg_obj_type { get; set; }
        public string create_window_class
        {
            set { _createWindowClass = value; }
            get { return _createWindowClass; }
        }
        private string _createWindowClass = "";
    }
}
