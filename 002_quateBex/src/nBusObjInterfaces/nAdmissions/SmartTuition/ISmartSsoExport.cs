/*
 * Summarises one role's export: its descriptions, when and by whom it last ran (both nullable),
 * and a record count.
 */
using System;

namespace quateBex.nBusObjInterfaces.nAdmissions.SmartTuition
{
  public interface ISmartSsoExport : IBaseObj
  {
    int RoleId { get; set; }
    string RoleDescription { get; set; }
    string ExportDescription { get; set; }
    DateTime? LastExportDate { get; set; }
    int? LastExportUserId { get; set; }
    string LastExportUser { get; set; }
    int RecordCount { get; set; }
  }
}
