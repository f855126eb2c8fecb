/*
 * Holds a country code and a state or province name and code. Every setter runs the value through
 * StringUtility.ScrubText, so the getters return only the scrubbed form, never the raw input.
 */
using sellaRel.nTools;

namespace sellaRel.nUserManagement
{
	public class StateProvince : quateBex.nBusObjInterfaces.nUserManagement.IStateProvince
	{
		#region instance variables/properties

		private string _country_code;
		private string _state_province_name;
		private string _state_province_code;

		public string country_code
		{
			get { return _country_code; }
			set { _country_code = StringUtility.ScrubText(value); }
		}
		public string state_province_name
		{
			get { return _state_province_name; }
			set { _state_province_name = StringUtility.ScrubText(value); }
		}
		public string state_province_code
		{
			get { return _state_province_code; }
			set { _state_province_code = StringUtility.ScrubText(value); }
		}
		#endregion

	}
}
