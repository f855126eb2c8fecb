/*
 * A section of an application form with its name, a byte position from 0 to 255 and a nullable
 * validity flag.
 */
namespace quateBex.nBusObjInterfaces.nOnlineApplication
{
    public interface IApplicationSection : IBaseObj
    {
        int? ApplicationFormId { get; set; }
        int? ApplicationSectionId { get; set; }
        string Name { get; set; }
        byte? Position { get; set; }
        bool? Valid { get; set; }
    }
}
