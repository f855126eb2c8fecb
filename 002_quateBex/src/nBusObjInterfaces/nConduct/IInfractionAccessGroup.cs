/*
 * Holds an infraction access group's id, name, description and sort order.
 */

namespace quateBex.nBusObjInterfaces.nConduct
{
    public interface IInfractionAccessGroup : IBaseObj
    {
        int SortOrder { get; set; }
        int InfractionAccessGroupId { get; set; }
        string AccessGroup { get; set; }
        string Description { get; set; }
    }
}
