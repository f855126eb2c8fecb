/*
 * Declares a get/set contract, inheriting IBaseObj, for a saved directory with nullable ids, name,
 * active flag, an optional last run date, criteria XML and column text.
 */
using System;

namespace quateBex.nBusObjInterfaces.nIntermediateLM {
    public interface IDirectory : IBaseObj
    {
        int? DirectoryId { get; set; }

        int? Id { get; set; }

        string Name { get; set; }

        bool Active { get; set; }

        Nullable<DateTime> LastRunDate { get; set; }
        
        string ModifiedBy { get; set; }

        string CriteriaXml { get; set; }

        string Columns { get; set; }
    }
}
