/*
 * Contract for a dated, titled billing note of a given note type, with its users given only as a
 * read-only string.
 */
using System;

namespace quateBex.nBusObjInterfaces.nFinancials
{
  public interface IBillingNote : IBaseObj
  {
	int? Id { get; set; }
	int BillingNoteTypeId { get; set; }
	DateTime Date { get; set; }
	string Title { get; set; }
	string Description { get; set; }
	string UsersXml { get; }
  }

}
