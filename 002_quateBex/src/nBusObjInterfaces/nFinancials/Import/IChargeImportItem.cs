/*
 * Contract for one record in a charge import. It knows its import type and offers sample records.
 * It holds a data provider, keeps an exception flag and message, and writes its values as
 * attributes through an XmlWriter.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using clEnum.cEnum;
using quateBex.nBusObjInterfaces.nFinancials;

namespace quateBex.nBusObjInterfaces.nFinancials.Import
{
  public interface IChargeImportItem
  {
	int? Id { get; set; }
	int SchoolId { get; set; }
	IChargeImportDataProvider DataProvider { get; set; }

	ChargeImportType ImportTypeCode { get; }
	List<IChargeImportItem> SampleRecords { get; }

	bool IsException { get; set; }
	String ExceptionMessage { get; set; }

	void AddXmlAttributes(XmlWriter writer);
  }
}
