/*
 * Ten labels for custom user fields, one string per slot, CustomField1 through CustomField10.
 */
namespace quateBex.nBusObjInterfaces.nUserManagement
{
    public interface ICustomUserFieldLabel : IBaseObj
    {
        string CustomField1 {get;set;}
		string CustomField2 { get; set; }
		string CustomField3 { get; set; }
		string CustomField4 { get; set; }
		string CustomField5 { get; set; }
		string CustomField6 { get; set; }
		string CustomField7 { get; set; }
		string CustomField8 { get; set; }
		string CustomField9 { get; set; }
		string CustomField10 { get; set; }
    }
}
