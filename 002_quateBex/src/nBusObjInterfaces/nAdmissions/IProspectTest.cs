/*
 * Holds one admissions test sitting for a prospect, with the ITest taken, registration, proctor,
 * attendance flags and checklist linkage.
 */
using System;

namespace quateBex.nBusObjInterfaces.nAdmissions
{
  public interface IProspectTest : IBaseObj
  {
    int UserId { get; set; }
    int? TestScoreId { get; set; }
    DateTime? TestDate { get; set; }
    /// <summary>
    /// OverallScore is a double, while IProspectSubTest scores are floats, so combining them widens
    /// to double.
    /// </summary>
    double? OverallScore { get; set; }
    DateTime? RegisteredDate { get; set; }
    string RegisteredLocation { get; set; }
    bool? Rescheduled { get; set; }
    bool? NoShow { get; set; }
    int? ProctorBy { get; set; }
    string ProctorByOther { get; set; }
    IAttachmentFile AttachmentFile { get; set; }
    string Comment { get; set; }
    int? ChecklistItemId { get; set; }
    int? ChecklistItemStatus { get; set; }
    int? ProspectInstanceId { get; set; }
    DateTime? ChecklistStatusDate { get; set; }
    ITest Test { get; set; }
  }
}
