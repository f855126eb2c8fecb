/*
 * Plain data holder for a filter's label, control class name and parameter name.
 */
using quateBex.nBusObjInterfaces;

namespace sellaRel
{
    public class FilterOption : IFilterOption
    {
        public string Label { get; set; }
        public string ControlClassName { get; set; }
        public string ParamName { get; set; }
    }
}
