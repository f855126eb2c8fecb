/*
 * Holds a filter option's label, control class name and parameter name in plain read/write
 * properties for the IFilterOption interface; assignments are stored without any checks.
 */
using quateBex.nBusObjInterfaces;

namespace sellaRel
{
    public class FilterOption : IFilterOption
    {
        private string _label;
        private string _controlClassName;
        private string _paramName;

        public string Label
        {
            get { return _label; }
            set { _label = value; }
        }
        public string ControlClassName
        {
            get { return _controlClassName; }
            set { _controlClassName = value; }
        }
        public string ParamName
        {
            get { return _paramName; }
            set { _paramName = value; }
        }
    }
}
