/*
 * Holds a school's single sign-on settings, an active flag, and its roles as a read-only XML
 * string.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions.SmartTuition
{
	public interface ISmartSso : IBaseObj
  {
    string SmartSchoolCode { get; set; }
    string ApiKey { get; set; }
    string SecretKey { get; set; }
    bool Active { get; set; }
    string RolesXml { get; }
  }
}
