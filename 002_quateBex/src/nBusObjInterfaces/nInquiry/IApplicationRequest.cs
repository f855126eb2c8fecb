/*
 * Contract that carries only an application request Id.
 */
namespace quateBex.nBusObjInterfaces.nInquiry
{
  public interface IApplicationRequest : IBaseObj
  {
	int ApplicationRequestId { get; set; }
  }
}
