/*
 * Holds one dropdown option as a string id and description pair, on top of the common BaseObj base
 * with no added logic.
 */
using sellaRel;

namespace sellaRel.nCommon
{
    public class cDropdownItem : BaseObj
    {
        private string _dd_id;
        private string _dd_description;

        public cDropdownItem() : base()
        {       

        }

        public string dd_id
        {
            get { return _dd_id;  }
            set { _dd_id = value; }
        }

        public string dd_description
        {
            get { return _dd_description; }
            set { _dd_description = value; }
        }
    }
}
