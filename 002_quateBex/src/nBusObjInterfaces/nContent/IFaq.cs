/*
 * Describes one FAQ question and answer, with its id and the id and name of its category.
 */
namespace quateBex.nBusObjInterfaces.nContent
{

	public interface IFaq : IBaseObj
	{
		int Id { get; set; }


		string Question { get; set; }


		string Answer { get; set; }


		int CategoryId { get; set; }


		string CategoryName { get; set; }
	}
}
