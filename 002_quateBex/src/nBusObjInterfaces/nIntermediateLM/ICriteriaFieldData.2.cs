
/*
 * Declares a get/set contract, inheriting IBaseObj, with search and directory ids, untyped object
 * Data and XML criteria.
 */
namespace quateBex.nBusObjInterfaces.nIntermediateLM
{
    public interface ICriteriaFieldData : IBaseObj {
        int? SearchId { get; set; }

        int DirectoryId { get; set; }

        object Data { get; set; }

        string XMLCriteria { get; set; }

    }
}
