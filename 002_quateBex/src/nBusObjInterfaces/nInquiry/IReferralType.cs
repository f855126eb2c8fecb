/*
 * Contract for a referral type with a name, a sort order and a private flag.
 */
namespace quateBex.nBusObjInterfaces.nInquiry
{
  public interface IReferralType : IBaseObj
  {
	int? ReferralTypeId { get; set; }
	string ReferralTypeName { get; set; }
	int? SortOrder { get; set; }
	bool? PrivateInd { get; set; }
  }
}
