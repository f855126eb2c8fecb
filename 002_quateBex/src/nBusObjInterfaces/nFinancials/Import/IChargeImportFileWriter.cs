/*
 * Contract that builds a template file from a data provider and a data file from import items, and
 * exposes the file name.
 */
using System.Collections.Generic;

namespace quateBex.nBusObjInterfaces.nFinancials.Import
{
  public interface IChargeImportFileWriter
  {
	string GetTemplateFile(IChargeImportDataProvider dataProvider);
	string GetDataFile(List<IChargeImportItem> dataItems);
	string FileName { get; }
  }
}
