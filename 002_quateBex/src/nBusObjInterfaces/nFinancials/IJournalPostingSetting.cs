/*
 * Contract for journal posting, with a journal code, a reference prefix, and debit or credit parts
 * as read-only text.
 */
namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IJournalPostingSetting : IBaseObj
  {
	string JournalCode { get; set; }
	string JournalReferencePrefix { get; set; }

	//should be in format: ID|debitcredit,ID|debitcredit
	string PartsXml { get; }
  }
}
