/*
 * Describes a message broadcast with status, urgency, recipient send and delivery types, an
 * optional send date and recipients as XML. It also holds separate email, phone and SMS content
 * objects.
 */
using System;

namespace quateBex.nBusObjInterfaces.nBroadcast
{
  public interface IBroadcast : IBaseObj
  {
    /// <summary>
    /// BroadcastId is nullable here, while the email and phone parts each declare a non-nullable
    /// int BroadcastId.
    /// </summary>
    int? BroadcastId { get; set; }
    clEnum.cEnum.BroadcastStatusTypes StatusType { get; set; }
    clEnum.cEnum.BroadcastUrgencyTypes UrgencyType { get; set; }
    clEnum.cEnum.BroadcastRecipientSendTypes RecipientSendType { get; set; }
    string Title { get; set; }
    clEnum.cEnum.BroadcastDeliverTypes DeliverType { get; set; }
    DateTime? SendDate { get; set; }
    IBroadcastEmail Email { get; set; }
    IBroadcastPhone Phone { get; set; }
    IBroadcastSms Sms { get; set; }
    string RecipientXml { get; set; }
  }

  public interface IBroadcastEmail
  {
    int BroadcastId { get; set; }
    string Subject { get; set; }
    string Text { get; set; }
    string AltText { get; set; }
    string FromAddress { get; set; }
  }

  /// <summary>
  /// Phone content holds text, audio file names and paths, a flag to remove the file, and a voice
  /// option.
  /// </summary>
  public interface IBroadcastPhone
  {
    int BroadcastId { get; set; }
    string From { get; set; }
    string Text { get; set; }
    string File { get; set; }
    string FileName { get; set; }
    string TempFile { get; set; }
    string FileExt { get; set; }
    string OriginalFileToDelete { get; set; }
    bool RemoveFile { get; set; }
    clEnum.cEnum.BroadcastVoiceOption VoiceOption { get; set; }
  }
}
