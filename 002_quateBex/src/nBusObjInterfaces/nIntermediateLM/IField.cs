/*
 * Contract for one criteria field in a block: a dictionary Id, an operator and a value.
 */
namespace quateBex.nBusObjInterfaces.nIntermediateLM
{
  public interface IField : IBaseObj
  {
	int? Id { get; set; }
	int BlockId { get; set; }
	int DictionaryId { get; set; }
	string Operator { get; set; }
	string Value { get; set; }
  }
}
