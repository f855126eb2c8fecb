/*
 * Holds a consequence's optional id, description, sort order and inactive flag.
 */

namespace quateBex.nBusObjInterfaces.nConduct
{
    public interface IConsequence : IBaseObj
    {
        int? ConsequenceId { get; set; }
        string Description { get; set; }
        int SortOrder { get; set; }
        bool Inactive { get; set; }
    }
}
