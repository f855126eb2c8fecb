/*
 * Contract for a contract type lookup entry: id, name and sort order.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IContractType : IBaseObj
    {

        int ContractTypeId { get; set; }
        string ContractTypeName { get; set; }
        int SortOrder { get; set; }

    }

}
