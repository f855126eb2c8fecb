/*
 * Holds a country name and code. Both setters pass the incoming value through
 * StringUtility.ScrubText before storing it, so the getters return only the scrubbed text.
 */
using System.Web;
using Newtonsoft.Json.Linq;
using sellaRel.nTools;


namespace sellaRel.nUserManagement
{
	public class Country : quateBex.nBusObjInterfaces.nUserManagement.ICountry
	{
        #region Class Members
        /// <summary>
        /// Both stay null until their setter is first called.
        /// </summary>
        private string _country_name = null;
        private string _country_code = null;
        #endregion

        #region Public Members
        public string country_name
        {
            get { return this._country_name; }
            set { this._country_name = StringUtility.ScrubText(value); }
        }
        public string country_code
        {
            get { return this._country_code; }
            set { this._country_code = StringUtility.ScrubText(value); }
        }
        #endregion

	}


} // namespace sellaRel.nUserManagement
