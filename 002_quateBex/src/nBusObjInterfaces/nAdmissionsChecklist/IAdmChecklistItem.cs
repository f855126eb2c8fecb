/*
 * Defines one item within a checklist step: due date and staff reminders, data collection and
 * delivery types, what is published to families and how they are reminded, recommendation request
 * texts, and an optional attachment. The checklist id and name are carried alongside the item.
 */
using System;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAdmissions;

namespace quateBex.nBusObjInterfaces.nAdmissionsChecklist
{
  public interface IAdmChecklistItem : IBaseObj
  {
    int? ChecklistItemId { get; set; }
    int ChecklistStepId { get; set; }
    string ChecklistItemDesc { get; set; }
    string ChecklistName { get; set; }
    int ChecklistId { get; set; }
    int? SortOrder { get; set; }
    DateTime? DateDue { get; set; }
    /// <summary>
    /// ReminderTypeId is always an int while ReminderDays is nullable, and the family reminder
    /// fields below repeat the same pairing.
    /// </summary>
    int ReminderTypeId { get; set; }
    int? ReminderDays { get; set; }
    int DataCollectionTypeId { get; set; }
    int DeliveryMethodTypeId { get; set; }
    bool? Required { get; set; }
    int? UserIdResponsible { get; set; }
    bool Deleted { get; set; }
    int? AdmChecklistTypeId { get; set; }//Associated item
    string ExternalDesc { get; set; }
    bool Publish { get; set; }
    string PublishDesc { get; set; }
    string PublishLink { get; set; }
    bool PublishToChecklist { get; set; }
    bool AllowUpload { get; set; }
    bool FamilyNotification { get; set; }
    int FamilyReminderTypeId { get; set; }
    int? FamilyReminderDays { get; set; }
    bool RecommendInd { get; set; }
    int? RecommendTypeId { get; set; }
    string RecommendRecipientLabel { get; set; }
    string RecommendEmailSubject { get; set; }
    string RecommendEmailText { get; set; }
    string RecommendPageText { get; set; }
    /// <summary>
    /// Besides Required, this is the only nullable flag on the item, so readers must handle a
    /// missing value.
    /// </summary>
    bool? DecisionAutoWaive { get; set; }
    IAttachmentFile AttachmentFile { get; set; }
  }
}
