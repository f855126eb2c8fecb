/*
 * Adds a persona id and a read-only recipients XML string to an online form.
 */
namespace quateBex.nBusObjInterfaces.nOnlineForm
{
    public interface ISchoolForm : IOnlineForm
    {
        int PersonaId { get; set; }

        string RecipientsXml { get; }
    }
}
