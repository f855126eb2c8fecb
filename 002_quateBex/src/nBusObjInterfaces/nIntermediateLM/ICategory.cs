/*
 * Contract for a category with only an Id and a name.
 */
namespace quateBex.nBusObjInterfaces.nIntermediateLM
{
  public interface ICategory : IBaseObj
  {
	int Id { get; set; }
	string Name { get; set; }
  }
}
