/*
 * Loads and saves school broadcast messages and their whitelist entries. Broadcast reads a
 * multi-result data reader into broadcasts and attaches each one's email, SMS, phone and recipient
 * rows by BroadcastId. On create or update it first turns Recipients into XML in RecipientXml,
 * then passes itself to the provider's BroadcastSave, then moves or deletes the phone audio file
 * in a per-school folder. The file steps come after the save because the stored file name includes
 * BroadcastId. BroadcastWhitelist reads and saves whitelist rows and checks whether an address or
 * number matches any of them.
 */
#pragma warning disable 1591

namespace sellaRel.nBroadcast
{
 using System;
 using System.Collections.Generic;
 using System.Linq;
 using System.Security.Permissions;
 using System.Data;
 using System.Data.SqlClient;
 using System.Runtime.Serialization;
 using System.Web;
 using quateBex;
 using quateBex.nDalInterfaces;
 using quateBex.nBusObjInterfaces.nBroadcast;
 using System.IO;
 using clEnum.nUtility;
 using sellaRel.nBlExceptions;
 using System.Configuration;
 using System.Globalization;
 using System.Xml;
 using System.Text;
 using System.Text.RegularExpressions;

 [DataContract()]
 public class Broadcast : BaseObj, IBroadcast
 {
  #region private/protected members
  protected string _title;
  protected DateTime? _sendDate;
  protected BroadcastEmail _email;
  protected BroadcastPhone _phone;
  protected BroadcastSms _sms;
  protected List<BroadcastRecipient> _recipients;
  protected string _schoolMailBoxName;
  protected string _schoolName;
  /// <summary>
  /// A new instance starts as Draft with Normal urgency, All recipients and DoNotSend until these
  /// are set.
  /// </summary>
  protected clEnum.cEnum.BroadcastStatusTypes _statusType = clEnum.cEnum.BroadcastStatusTypes.Draft;
  protected clEnum.cEnum.BroadcastUrgencyTypes _urgencyType = clEnum.cEnum.BroadcastUrgencyTypes.Normal;
  protected clEnum.cEnum.BroadcastRecipientSendTypes _recipientSendType = clEnum.cEnum.BroadcastRecipientSendTypes.All;
  protected clEnum.cEnum.BroadcastDeliverTypes _deliverType = clEnum.cEnum.BroadcastDeliverTypes.DoNotSend;

  #endregion

  #region accessors
  /// <summary>
  /// Broadcast id
  /// </summary>
  [DALColumn("broadcast_id")]
  [DataMember()]
  public int? BroadcastId { get { return _internal_id; } set { MakeDirty(); _internal_id = value; } }
  [DataMember()]
  [DALColumn("status_id")]
  public clEnum.cEnum.BroadcastStatusTypes StatusType { get { return _statusType; } set { MakeDirty(); _statusType = value; } }
  /// <summary>
  /// Status and Urgency are plain properties filled from description columns, so setting them does
  /// not mark the object dirty.
  /// </summary>
  [DataMember()]
  [DALColumn("status_desc")]
  public string Status { get; set; }
  [DALColumn("urgency_type_id")]
  [DataMember()]
  public clEnum.cEnum.BroadcastUrgencyTypes UrgencyType { get { return _urgencyType; } set { MakeDirty(); _urgencyType = value; } }
  [DALColumn("recip_send_type")]
  [DataMember()]
  public clEnum.cEnum.BroadcastRecipientSendTypes RecipientSendType { get { return _recipientSendType; } set { MakeDirty(); _recipientSendType = value; } }
  [DataMember()]
  [DALColumn("urgency_type_desc")]
  public string Urgency { get; set; }
  [DALColumn("title")]
  [DataMember()]
  public string Title { get { return _title; } set { MakeDirty(); _title = value; } }
  [DataMember()]
  [DALColumn("deliver_type")]
  public clEnum.cEnum.BroadcastDeliverTypes DeliverType { get { return _deliverType; } set { MakeDirty(); _deliverType = value; } }
  [DALColumn("send_date_local")]
  [DataMember()]
  public DateTime? SendDate { get { return _sendDate; } set { MakeDirty(); _sendDate = value; } }
  /// <summary>
  /// RecipientCount comes from the recip_count column and is not recalculated from Recipients.
  /// </summary>
  [DataMember()]
  [DALColumn("recip_count")]
  public int RecipientCount { get; set; }
  /// <summary>
  /// Email, Phone and Sms have no DALColumn; BroadcastListBuilder fills them from their own result
  /// sets.
  /// </summary>
  [DataMember()]
  public BroadcastEmail Email { get { return _email; } set { MakeDirty(); _email = value; } }
  [DataMember()]
  public BroadcastPhone Phone { get { return _phone; } set { MakeDirty(); _phone = value; } }
  [DataMember()]
  public BroadcastSms Sms { get { return _sms; } set { MakeDirty(); _sms = value; } }
  /// <summary>
  /// Stays null until a recipient row is attached or a caller sets it, and CommonValidation rejects
  /// a null list on save.
  /// </summary>
  [DataMember()]
  [DALSubInfo(typeof(List<BroadcastRecipient>))]
  public List<BroadcastRecipient> Recipients { get { return _recipients; } set { MakeDirty(); _recipients = value; } }
  /// <summary>
  /// Set by GenerateRecipientXML just before BroadcastSave; if Recipients is null it keeps whatever
  /// value it already had.
  /// </summary>
  public string RecipientXml { get; set; }
  /// <summary>
  /// The setter does not call MakeDirty, unlike the other settable fields here.
  /// </summary>
  [WebApiNotExposed]
  [DataMember]
  public override string insert_by { get { return _insert_by; } set { _insert_by = value; } }
  [DALColumn("school_mailbox_name")]
  [DataMember()]
  public string SchoolMailBoxName { get { return _schoolMailBoxName; } set { MakeDirty(); _schoolMailBoxName = value; } }
  /// <summary>
  /// Has no DataMember, so it is mapped from the database but left out of the data contract.
  /// </summary>
  [DALColumn("school_name")]
  public string SchoolName { get { return _schoolName; } set { MakeDirty(); _schoolName = value; } }
 
  #endregion

  #region static methods

  /// <summary>
  /// Runs the shared list builder on the single-broadcast query and returns its first item, or null
  /// when the reader yields no broadcast rows.
  /// </summary>
  public static Broadcast BroadcastGet(int schoolId, int loggedInUserId, int broadcastId)
  {
   cLogger.LogBLAction(schoolId, loggedInUserId, "Broadcast.BroadcastGet", clEnum.cEnum.ActionType.Query);

   Broadcast msg = null;
   // The using block disposes the reader only after the builder has walked all of its result sets.
   using (IDataReader reader = ((IDbDataProviderForBroadcast)DbProviderFactory.GetDbProvider(schoolId)).BroadcastGet(broadcastId))
   {
    List<Broadcast> messageList = BroadcastListBuilder(reader, schoolId);
    if ((messageList != null) && (messageList.Count > 0))
    {
     msg = messageList[0];
    }
   }
   return msg;
  }

  /// <summary>
  /// statusType and pageNumber go to the provider unchanged; a null result list from the builder is
  /// returned as is.
  /// </summary>
  public static List<Broadcast> BroadcastsGet(int schoolId, int loggedInUserId, clEnum.cEnum.BroadcastStatusTypes? statusType, int? pageNumber)
  {
   cLogger.LogBLAction(schoolId, loggedInUserId, "Broadcast.BroadcastsGet", clEnum.cEnum.ActionType.Query);

   List<Broadcast> broadcastResults = null;
   using (IDataReader reader = ((IDbDataProviderForBroadcast)DbProviderFactory.GetDbProvider(schoolId)).BroadcastsGet(statusType, pageNumber))
   {
    broadcastResults = BroadcastListBuilder(reader, schoolId);
   }
   return broadcastResults;
  }

  /// <summary>
  /// Maps the provider's voice info rows into one BroadcastPhone; schoolId picks the provider and
  /// is also passed to the query.
  /// </summary>
  public static BroadcastPhone BroadcastVoiceInfoGet(int schoolId, int BroadcastId)
  {
   IDataReader dr = ((IDbDataProviderForBroadcast)DbProviderFactory.GetDbProvider(schoolId)).BroadcastVoiceInfoGet(schoolId, BroadcastId);
   BroadcastPhone fields = cCBO.FillType<BroadcastPhone>(dr);
   return fields;
  }

  /// <summary>
  /// Expects five result sets in this fixed order: broadcasts, emails, SMS, phones, recipients. A
  /// child row whose BroadcastId matches no broadcast is dropped. A second email, SMS or phone row
  /// for the same broadcast replaces the first.
  /// </summary>
  private static List<Broadcast> BroadcastListBuilder(IDataReader reader, int schoolId)
  {
   List<Broadcast> broadcasts = cCBO.FillList<Broadcast>(reader, false);
   // Each NextResult moves to the next set, so the provider must return the sets in exactly this
   // order.
   reader.NextResult();
   List<BroadcastEmail> emails = cCBO.FillList<BroadcastEmail>(reader, false);
   foreach (BroadcastEmail email in emails)
   {
    // A linear search is made for each child row, so the cost grows with broadcasts times child
    // rows.
    Broadcast broadcast = broadcasts.FirstOrDefault(c => c.BroadcastId == email.BroadcastId);
    if (broadcast != null)
    {
     broadcast.Email = email;
    }
   }
   reader.NextResult();
   List<BroadcastSms> smss = cCBO.FillList<BroadcastSms>(reader, false);
   foreach (BroadcastSms sms in smss)
   {
    Broadcast broadcast = broadcasts.FirstOrDefault(c => c.BroadcastId == sms.BroadcastId);
    if (broadcast != null)
    {
     broadcast.Sms = sms;
    }
   }
   reader.NextResult();
   List<BroadcastPhone> phones = cCBO.FillList<BroadcastPhone>(reader, false);
   foreach (BroadcastPhone phone in phones)
   {
    Broadcast broadcast = broadcasts.FirstOrDefault(c => c.BroadcastId == phone.BroadcastId);
    if (broadcast != null)
    {
     broadcast.Phone = phone;
    }
   }

   reader.NextResult();
   List<BroadcastRecipient> recipients = cCBO.FillList<BroadcastRecipient>(reader, false);
   foreach (BroadcastRecipient recipient in recipients)
   {
    Broadcast broadcast = broadcasts.FirstOrDefault(c => c.BroadcastId == recipient.BroadcastId);
    if (broadcast != null)
    {
     // The list is created on the first matching row; three recipient rows for broadcast 5 give
     // one list of three.
     if (broadcast.Recipients == null)
     {
      broadcast.Recipients = new List<BroadcastRecipient>();
     }
     broadcast.Recipients.Add(recipient);
    }
   }

   return broadcasts;
  }
  #endregion

  #region data methods

  /// <summary>
  /// Persists a new instance of this class in the database
  /// </summary>
  /// <param name="loggedInUserId"></param>
  /// <returns>Always zero</returns>
  protected override int CreateObject(int loggedInUserId)
  {
   // school_id.Value throws if school_id is null, before anything is logged or saved.
   cLogger.LogBLAction(school_id.Value, loggedInUserId, "Broadcast.CreateObject", clEnum.cEnum.ActionType.Add);
   // Must run before BroadcastSave so the provider sees the current recipient XML.
   GenerateRecipientXML();
   // The id returned by the provider is stored here and used in the audio file name below.
   BroadcastId = ((IDbDataProviderForBroadcast)DbProviderFactory.GetDbProvider(school_id.Value)).BroadcastSave(loggedInUserId, this);

   // The audio file is moved only when Phone.File is non-blank and a TempFile is set. With
   // FileName "greeting", id 42 and FileExt ".wav" the stored name is "greeting_42.wav".
   if ((Phone != null) && (Phone.File != null) && (Phone.File.Trim().Length > 0))
   {
    if (Phone.TempFile != null)
    {
     string fileName = Phone.FileName + "_" + BroadcastId.Value.ToString() + Phone.FileExt;
     MoveFromTemp(Phone.TempFile, fileName);
    }
   }

   // Returns 0 whatever the save did; the new id is available on BroadcastId.
   return 0;
  }


  /// <summary>
  /// Updates this instance of the class in the database
  /// </summary>
  /// <returns>The broadcast id</returns>
  protected override int UpdateObject(int loggedInUserId)
  {
   cLogger.LogBLAction(school_id.Value, loggedInUserId, "Broadcast.UpdateObject", clEnum.cEnum.ActionType.Add);
   // Unlike CreateObject, the id returned by BroadcastSave is ignored and the existing BroadcastId
   // is kept.
   GenerateRecipientXML();
   ((IDbDataProviderForBroadcast)DbProviderFactory.GetDbProvider(school_id.Value)).BroadcastSave(loggedInUserId, this);

   if ((Phone != null) && (Phone.File != null) && (Phone.File.Trim().Length > 0))
   {
    if (Phone.TempFile != null)
    {
     string fileName = Phone.FileName + "_" + BroadcastId.Value.ToString() + Phone.FileExt;
     MoveFromTemp(Phone.TempFile, fileName);

     // The old file is removed only after the new one has been moved, so a move that throws leaves
     // the old file in place.
     if ((Phone.OriginalFileToDelete != null) && (Phone.OriginalFileToDelete.Trim().Length > 0))
     {
      RemoveFile(Phone.OriginalFileToDelete);
     }
    }
   }
   else if (Phone != null && Phone.RemoveFile)
   {
    // With no new file but RemoveFile set, only the original file is deleted.
    if ((Phone.OriginalFileToDelete != null) && (Phone.OriginalFileToDelete.Trim().Length > 0))
    {
     RemoveFile(Phone.OriginalFileToDelete);
    }
   }

   // BroadcastId.Value throws if the id is null.
   return BroadcastId.Value;
  }

  protected override int DeleteObject(int loggedInUserId)
  {
   cLogger.LogBLAction(school_id.Value, loggedInUserId, "Broadcast.DeleteObject", clEnum.cEnum.ActionType.Add);

   // Checked after logging but before the provider delete is called.
   if (!BroadcastId.HasValue)
   {
    throw new cBLException("Broadcast ID must be not null and greater than zero.", ExceptionCode.DALUpdateFailed);
   }

   ((IDbDataProviderForBroadcast)DbProviderFactory.GetDbProvider(school_id.Value)).BroadcastDelete(loggedInUserId, BroadcastId.Value);

   // The file is removed after the database delete, so a failure here comes after the row is
   // already gone.
   if ((Phone != null) && (Phone.File != null) && (Phone.File.Trim().Length > 0))
   {
    RemoveFile(Phone.File);
   }

   return BroadcastId.Value;
  }
  #endregion

  #region helpers
  /// <summary>
  /// Builds "&lt;data&gt;" with one "&lt;row&gt;" per recipient and no XML declaration. For
  /// AssociationId 2, Pk 17 and Name "Grade 5" it produces &lt;data&gt;&lt;row association_id="2"
  /// pk="17" name="Grade 5" /&gt;&lt;/data&gt;. If Recipients is null nothing is written.
  /// </summary>
  private void GenerateRecipientXML()
  {
   if (Recipients != null)
   {
    StringBuilder recipientList = new StringBuilder();

    XmlWriterSettings settings = new XmlWriterSettings();
    settings.CheckCharacters = true;
    settings.CloseOutput = true;
    settings.OmitXmlDeclaration = true;
    XmlWriter xmlWriter = XmlWriter.Create(recipientList, settings);
    xmlWriter.WriteStartDocument();
    xmlWriter.WriteStartElement("data");

    foreach (BroadcastRecipient recipient in Recipients)
    {
     // One invalid recipient aborts the whole build, and RecipientXml keeps its previous value.
     if ((recipient.AssociationId < 1) || (recipient.Pk < 1) || string.IsNullOrEmpty(recipient.Name))
     {
      throw new cBLException("associationid, pk and name are all required..", ExceptionCode.InvalidParameterValue);
     }
     xmlWriter.WriteStartElement("row");
     // Invariant culture keeps the numbers free of locale formatting.
     xmlWriter.WriteAttributeString("association_id", (recipient.AssociationId).ToString(CultureInfo.InvariantCulture));
     xmlWriter.WriteAttributeString("pk", recipient.Pk.ToString(CultureInfo.InvariantCulture));
     xmlWriter.WriteAttributeString("name", recipient.Name);
     xmlWriter.WriteEndElement();
    }
    xmlWriter.WriteEndElement();
    xmlWriter.WriteEndDocument();
    // Close flushes the writer into the StringBuilder, so ToString has to come after it.
    xmlWriter.Close();
    RecipientXml = recipientList.ToString();
   }
  }

  /// <summary>
  /// moves a file from a temp folder to the new location
  /// </summary>
  /// <param name="tmpName"></param>
  /// <param name="newName"></param>
  private void MoveFromTemp(string tmpName, string newName)
  {
   // Moves a file from the configured temp folder into savePath\{school_id}\BroadcastAudio,
   // creating that folder when it does not exist.
   string savePath = ConfigurationManager.AppSettings["ftpimagesPhysicalPath"];
   if (tmpName.Contains("/"))
   {
    // Keeps only the part after the last '/', so "a/b/c.wav" becomes "c.wav".
    tmpName = tmpName.Substring(tmpName.LastIndexOf(Convert.ToChar("/")) + 1);
   }
   // Rejects names that still contain directory parts, such as a backslash, and the bare names "."
   // and "..".
   if (Path.GetFileName(tmpName) != tmpName || tmpName == "." || tmpName == "..")
   {
    throw new cBLException("Invalid temporary file name.", ExceptionCode.InvalidParameterValue);
   }
   // The temp path is joined by plain concatenation, so the configured value needs a trailing
   // separator.
   string fileNameFrom = ConfigurationManager.AppSettings["pdTempPhysicalPath"] + tmpName;
   // With savePath "D:\ftp\" and school 7 this is "D:\ftp\7\BroadcastAudio\greeting_42.wav".
   string fileNameTo = savePath + school_id.Value.ToString() + "\\BroadcastAudio\\" + newName;
   // GetFullPath inside IsInsideFolder resolves any ".." in newName, so a name that climbs out of
   // the folder is refused.
   if (!IsInsideFolder(savePath + school_id.Value.ToString() + "\\BroadcastAudio", fileNameTo))
   {
    throw new cBLException("Invalid file name.", ExceptionCode.InvalidParameterValue);
   }
   //check if directory exist, if not create one.
   if (!Directory.Exists(savePath + school_id.Value.ToString() + "\\BroadcastAudio"))
   {
    Directory.CreateDirectory(savePath + school_id.Value.ToString() + "\\BroadcastAudio");
   }
   //if file already exist, remove existing (overwrite file)
   if (File.Exists(fileNameTo))
   {
    // The existing target is deleted first because File.Move throws when the destination already
    // exists.
    File.Delete(fileNameTo);
   }
   //move the file from a temp folder to the new location

   File.Move(fileNameFrom, fileNameTo);
   if (File.Exists(fileNameTo))
   {
    File.Delete(fileNameFrom);
   }
  }


  /// <summary>
  /// removes a file from the broadcast audio folder
  /// </summary>
  /// <param name="filename"></param>
  private void RemoveFile(string filename)
  {
   // Uses the same per-school BroadcastAudio folder and containment check as MoveFromTemp; a
   // missing file is skipped.
   string savePath = ConfigurationManager.AppSettings["ftpimagesPhysicalPath"];
   string fileNameTo = savePath + school_id.Value.ToString() + "\\BroadcastAudio\\" + filename;
   if (!IsInsideFolder(savePath + school_id.Value.ToString() + "\\BroadcastAudio", fileNameTo))
   {
    throw new cBLException("Invalid file name.", ExceptionCode.InvalidParameterValue);
   }
   //if file exists, remove it
   if (File.Exists(fileNameTo))
   {
    File.Delete(fileNameTo);
   }
  }

  /// <summary>
  /// Normalizes both paths with GetFullPath and compares them case-insensitively. The separator is
  /// appended so that "...\BroadcastAudio2\x" does not count as inside "...\BroadcastAudio". An
  /// empty folder means the current directory.
  /// </summary>
  private static bool IsInsideFolder(string folder, string path)
  {
   string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
   if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
   {
    root += Path.DirectorySeparatorChar;
   }
   return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
  }

  /// <summary>
  /// Only a null list is rejected; an empty list passes and produces an empty data element.
  /// </summary>
  private void CommonValidation()
  {
   if (this.Recipients == null)
   {
    throw new cBLException("Cannot save a conversation without a recipient list.", ExceptionCode.InvalidParameterValue);
   }
  }

  protected override void NewRecordValidation(int schoolId, int loggedInUserId)
  {
   CommonValidation();
  }

  protected override void UpdateRecordValidation(int schoolId, int loggedInUserId)
  {
   // A null id passes because comparisons with null are false; 0 or a negative id throws.
   if (this.BroadcastId < 1 && this.BroadcastId != null)
   {
    throw new cBLException("Broadcast ID must be greater than zero.", ExceptionCode.DataValidationFailed);
   }
   CommonValidation();
  }

  #endregion
 }

 /// <summary>
 /// Whitelist entry for broadcast delivery, keyed by WhitelistId and read and written through the
 /// broadcast provider.
 /// </summary>
 [DataContract()]
 public class BroadcastWhitelist : BaseObj, IBroadcastWhitelist
 {

  private int _userId;
  private string _userName;
  private int? _ecUserId;
  private string _ecName;
  private string _ecRelationship;
  private string _toAddressOrNumber;
  private string _toName;
  protected string _body;

  #region accessors
  /// <summary>
  /// Whitelist Id
  /// </summary>
  [DALColumn("whitelist_id")]
  [DataMember()]
  public int? WhitelistId { get { return _internal_id; } set { MakeDirty(); _internal_id = value; } }
  [DataMember()]
  [DALColumn("user_id")]
  public int UserId { get { return _userId; } set { MakeDirty(); _userId = value; } }
  [DALColumn("user_name")]
  [DataMember()]
  public string UserName { get { return _userName; } set { MakeDirty(); _userName = value; } }
  /// <summary>
  /// EC user_id
  /// </summary>
  [DALColumn("ec_user_id")]
  [DataMember()]
  public int? EcUserId { get { return _ecUserId; } set { MakeDirty(); _ecUserId = value; } }
  [DALColumn("ec_name")]
  [DataMember()]
  public string EcName { get { return _ecName; } set { MakeDirty(); _ecName = value; } }
  [DataMember()]
  [DALColumn("ec_relationship")]
  public string EcRelationship { get { return _ecRelationship; } set { MakeDirty(); _ecRelationship = value; } }
  [DataMember()]
  [DALColumn("to_name")]
  public string ToName { get { return _toName; } set { MakeDirty(); _toName = value; } }
  [DALColumn("to_address")]
  [DataMember()]
  public string ToAddressOrNumber { get { return _toAddressOrNumber; } set { MakeDirty(); _toAddressOrNumber = value; } }
  #endregion

  #region data methods

  /// <summary>
  /// Persists a new instance of this class in the database
  /// </summary>
  /// <param name="loggedInUserId"></param>
  /// <returns>The identity of the new object</returns>
  protected override int CreateObject(int loggedInUserId)
  {
   // None of the three data overrides persist anything; each returns WhitelistId.Value, which
   // throws if the id is null. Saving goes through BroadcastWhitelistSave.
   return WhitelistId.Value;
  }


  /// <summary>
  /// Updates this instance of the class in the database
  /// </summary>
  /// <returns>The whitelist id</returns>
  protected override int UpdateObject(int loggedInUserId)
  {
   return WhitelistId.Value;
  }

  protected override int DeleteObject(int loggedInUserId)
  {
   return WhitelistId.Value;
  }

  /// <summary>
  /// WhitelistId is passed through unchanged, and its handling when null is left to the provider.
  /// </summary>
  public static List<BroadcastWhitelist> BroadcastWhitelistGet(int school_id, int? WhitelistId)
  {
   return cCBO.FillList<BroadcastWhitelist>(((IDbDataProviderForBroadcast)DbProviderFactory.GetDbProvider(school_id)).BroadcastWhitelistGet(WhitelistId));
  }

  /// <summary>
  /// Needs school_id to be set, because school_id.Value picks the provider.
  /// </summary>
  public void BroadcastWhitelistSave()
  {

   ((IDbDataProviderForBroadcast)DbProviderFactory.GetDbProvider(school_id.Value)).BroadcastWhitelistSave(this);

   return;
  }

  /// <summary>
  /// Returns true when any entry matches toAddNum. If toAddNum contains "@", entries are compared
  /// to it after trimming, ignoring case. Otherwise every non-digit is stripped from both sides, so
  /// "(555) 010-1234" matches "555.010.1234" because both become "5550101234".
  /// </summary>
  public static bool ToAddressNumberInWhiteList(List<BroadcastWhitelist> whitelist, string toAddNum, int userId)
  {
   bool bFound;

   bFound = false;

   string pattern = @"\D";
   Regex re = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);

   BroadcastWhitelist resultWhitelist = whitelist.Find(l => toAddNum.Contains("@")
    ? string.Equals((l.ToAddressOrNumber ?? "").Trim(), toAddNum.Trim(), StringComparison.OrdinalIgnoreCase)
    : re.Replace(l.ToAddressOrNumber, "") == re.Replace(toAddNum, ""));

   // Find returns the first match or null, so a null result means not found.
   bFound = !(resultWhitelist == null);

   return bFound;
  }
  #endregion
 }

}
#pragma warning restore 1591
