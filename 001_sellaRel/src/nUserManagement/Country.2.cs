/*
 * Holds a country's name and code; both setters pass incoming text through
 * StringUtility.ScrubText, so the getters return the scrubbed value.
 */
using sellaRel.nTools;

namespace sellaRel.nUserManagement
{
    public class Country
    {
        private string _country_name;
        private string _country_code;

        public string country_name
        {
            get { return _country_name; }
            set { _country_name = StringUtility.ScrubText(value); }
        }

        public string country_code
        {
            get { return _country_code; }
            set { _country_code = StringUtility.ScrubText(value); }
        }

    }
}
