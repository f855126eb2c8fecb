/*
 * A serializable pair of an integration object type and a window class name; the class name starts
 * as an empty string, not null.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using clEnum;

namespace sellaRel.nAuthorization
{
   [DataContract]
    public class VendorObjectItem
    {
        string _createWindowClass = "";

        [DataMember]
        public cEnum.eType intg_obj_type { get; set; }

        [DataMember]
        public string create_window_class
        {
            get { return _createWindowClass; }
            set { _createWindowClass = value; }
        }
    }
}
