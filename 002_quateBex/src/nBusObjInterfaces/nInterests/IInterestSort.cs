/*
 * Contract that carries only an optional category Id.
 */
namespace quateBex.nBusObjInterfaces.nInterests
{
  public interface IInterestSort : IBaseObj
  {
	int? CategoryId { get; set; }
  }
}
