/*
 * Contract for one fee on a prospect contract. It holds a decimal amount, a name, a fee id and
 * type, and an optional amount and selection flag for optional fees.
 */
namespace quateBex.nBusObjInterfaces.nAdmissions
{
    public interface IProspectContractFees : IBaseObj
    {
        int? ContractFeeId { get; set; }
        decimal Amount { get; set; }
        string Name { get; set; }
        int FeeId { get; set; }
        int FeeType { get; set; }
        bool Optional { get; set; }
        double? OptionalAmt { get; set; }
        bool? Selected { get; set; }
    }
}
