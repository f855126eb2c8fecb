/*
 * Contract for a candidate decision lookup entry: id, name and sort order.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface ICandDecisionType : IBaseObj
    {
        int CandDecisionTypeId { get; set; }
        string CandDecisionTypeName { get; set; }
        int SortOrder { get; set; }

    }

}
