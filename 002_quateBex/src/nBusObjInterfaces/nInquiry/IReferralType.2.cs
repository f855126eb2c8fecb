
/*
 * Declares a get/set contract, inheriting IBaseObj, for a named referral type with nullable id,
 * sort order and private flag.
 */
namespace quateBex.nBusObjInterfaces.nInquiry
{
    public interface IReferralType : IBaseObj
    {
        int? ReferralTypeId { get; set; }
        string ReferralTypeName { get; set; }
        int? SortOrder { get; set; }
        int? PrivateInd { get; set; }
    }
}
