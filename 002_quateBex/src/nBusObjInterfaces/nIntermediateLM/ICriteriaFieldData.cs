/*
 * Contract that pairs a directory and an optional saved search with untyped Data and criteria XML.
 */
using System;

namespace quateBex.nBusObjInterfaces.nIntermediateLM
{
  public interface ICriteriaFieldData : IBaseObj
  {
	int? SearchId { get; set; }
	int DirectoryId { get; set; }
	Object Data { get; set; }
	string XMLCriteria { get; set; }
  }
}
