
/*
 * Declares a get/set contract, inheriting IBaseObj, for a labeled source whose id, web flag and
 * sort order are nullable ints.
 */
namespace quateBex.nBusObjInterfaces.nInquiry
{
    public interface IInqSource : IBaseObj
    {
        int? InqSourceId { set; get; }
        string InqSourceLabel { set; get; }
        int? WebInd { set; get; }
        int? SortOrder { set; get; }
    }
}
