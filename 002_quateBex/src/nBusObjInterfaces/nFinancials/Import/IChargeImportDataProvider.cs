/*
 * Contract for the source side of a charge import, scoped by school and logged-in user. It reads
 * the records and column names from a file, then matches a list of items of one import type into
 * typed results.
 */
using System.Collections.Generic;
using clEnum.cEnum;
using quateBex.nBusObjInterfaces.nFinancials;

namespace quateBex.nBusObjInterfaces.nFinancials.Import
{
  public interface IChargeImportDataProvider
  {
	int SchoolId { get; set; }
	int LoggedInUserId { get; set; }

	IEnumerable<IChargeImportItem> GetRecordsToImport<T>(string fileName)
		where T : IChargeImportItem;

	List<string> GetColumnNames(string fileName);
	List<T> MatchRecords<T>(List<IChargeImportItem> list, ChargeImportType type)
		where T : IChargeImportResult;
  }
}
