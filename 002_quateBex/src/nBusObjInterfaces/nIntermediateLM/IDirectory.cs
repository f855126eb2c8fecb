/*
 * Contract for a saved directory, with two nullable Ids, an active flag, a last run date, who
 * modified it, criteria XML and columns.
 */
using System;


namespace quateBex.nBusObjInterfaces.nIntermediateLM
{
  public interface IDirectory : IBaseObj
  {
	int? DirectoryId { get; set; }
	int? Id { get; set; }
	string Name { get; set; }
	bool Active { get; set; }
	DateTime? LastRunDate { get; set; }
	string ModifiedBy { get; set; }
	string CriteriaXml { get; set; }
	string Columns { get; set; }
  }
}
