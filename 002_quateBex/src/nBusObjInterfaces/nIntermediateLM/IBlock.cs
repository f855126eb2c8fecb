/*
 * Contract for a block within a category, with a block type, an SPName and a selected flag.
 */
namespace quateBex.nBusObjInterfaces.nIntermediateLM
{
  public interface IBlock : IBaseObj
  {
	int CategoryId { get; set; }
	string CategoryName { get; set; }
	int Id { get; set; }
	string Name { get; set; }
	int BlockTypeId { get; set; }
	string SPName { get; set; }
	bool Selected { get; set; }
  }
}
