/*
 * A school form built on IOnlineForm, with a persona id, read-only recipients XML, an inline edit
 * flag, and view access roles both as a list and as XML.
 */
namespace quateBex.nBusObjInterfaces.nOnlineForm
{
    using System.Collections.Generic;

    public interface ISchoolForm : IOnlineForm, IBaseObj
    {
        int PersonaId { get; set; }
        string RecipientsXml { get; }
        bool? InlineEditInd { get; set; }
        List<int> ViewAccessRoles { get; set; }
        string ViewAccessRoleXml { get; set; }
    }
}
