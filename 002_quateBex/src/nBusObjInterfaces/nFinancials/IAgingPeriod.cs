/*
 * Describes an aging period: an optional id, a name, a begin day and an optional end day, a range
 * text, a description, and the id of the logged-in user.
 */
namespace quateBex.nBusObjInterfaces.nFinancials
{
	public interface IAgingPeriod : IBaseObj
	{
		int? Id { get; set; }
		string Name { get; set; }
		int BeginDay { get; set; }
		int? EndDay { get; set; }
		/// <summary>
		/// Range has only a getter, and EndDay can be null.
		/// </summary>
		string Range { get; }
		string Description { get; set; }

		int? LoggedInUserId { get; set; }
	}
}
