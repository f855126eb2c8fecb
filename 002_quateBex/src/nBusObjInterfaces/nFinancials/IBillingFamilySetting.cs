/*
 * Ties one student to a family situation from cEnum.BillingFamilySituation.
 */
namespace quateBex.nBusObjInterfaces.nFinancials
{
	public interface IBillingFamilySetting : IBaseObj
	{
		int StudentId { get; set; }

		clEnum.cEnum.BillingFamilySituation FamilySituation { get; set; }
	}
}
