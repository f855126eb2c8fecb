/*
 * Holds one student's allergy record, keeping four free-text fields in plain form in memory and
 * exposing encrypted twins that encrypt on read and decrypt on write. Each encrypted twin uses a
 * salt built from the school, the student and a per-field label. GetAllergy fills the object
 * through the data provider and then reads three result sets in a fixed order: medications,
 * security roles, attachments. Create and update save the row through Save, which turns a
 * date-overlap database error into a business exception, and then hand the attachment list to
 * MedicalAttachment. Delete reloads the record first so it still knows which attachment files to
 * remove after the row is gone.
 */
namespace sellaRel.nMedical
{
  #region using

  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Runtime.Serialization;
  using sellaRel.nTools;
  using quateBex;

  #endregion using

  #region namespace

  #endregion namespace

  #region class StudentMedicalAllergy

  /// <summary>
  /// Summary description for StudentMedicalAllergy
  /// </summary>
  [DataContract]
  public class StudentMedicalAllergy : BaseObj, quateBex.nBusObjInterfaces.nMedical.IStudentMedicalAllergy
  {
    // Placeholder: supply the real 32-byte key.
    internal static readonly byte[] KEY = new byte[32];
   
    #region Properties

    #region Database Interface

    [DataMember]
    public int? Id { get; set; }

    /// <summary>
    /// Part of every encrypted field's salt, together with school_id, so changing it after
    /// encrypted values are assigned changes the salt they are read or written under.
    /// </summary>
    [DataMember]
    public int StudentId { get; set; }
   
    [DataMember]
    public int MedicalAllergyId { get; set; }
  
    [DataMember]
    public DateTime Start { get; set; }

    [DataMember]
    public DateTime? End { get; set; }

    private string _notes;
    /// <summary>
    /// Every assignment goes through StringUtility.ScrubText, including the one made when
    /// NotesEncrypted is set from stored data, so the held value is the scrubbed form. Only this
    /// plain form is serialized, under the name Notes.
    /// </summary>
    [DataMember(Name = "Notes")]
    public string NotesDecrypted
    {
      get { return _notes; }
      set
      {
        _notes = StringUtility.ScrubText(value);
      }
    }

    /// <summary>
    /// Has no DataMember, so the ciphertext is never serialized; it is the form handed to the data
    /// layer. The salt uses school_id and StudentId, so both must hold their final values before
    /// this property is read or assigned, or a different salt is used.
    /// </summary>
    public string NotesEncrypted
    {
      get
      {
        var s = cEncryption.EncryptRJ256(
          NotesDecrypted,
          KEY, 
          MedicalCommon.GenerateEncryptionSalt(school_id, StudentId, "StudentMedicalAllergy.Notes"));

        // An empty encryption result is returned as null, so an absent note is stored as null
        // rather than as an empty string.
        if (string.IsNullOrEmpty(s))
          return null;

        return s;
      }
      set
      {
        // Null or empty stored text skips decryption and assigns null through the plain setter;
        // anything else is decrypted and then scrubbed by the NotesDecrypted setter.
        NotesDecrypted = 
          !string.IsNullOrEmpty(value)
            ? cEncryption.DecryptRJ256(
                value, 
                KEY,
                MedicalCommon.GenerateEncryptionSalt(school_id, StudentId, "StudentMedicalAllergy.Notes"))
            : null;
      }
    }

    private string _reaction;
    [DataMember(Name="Reaction")]
    public string ReactionDecrypted
    {
      get { return _reaction; }
      set
      {
        _reaction = StringUtility.ScrubText(value);
      }
    }

    public string ReactionEncrypted
    {
      get
      {
        // Same pattern as NotesEncrypted, but the label gives this field its own salt, so a value
        // must be decrypted with the label of the field it was written under.
        var s = cEncryption.EncryptRJ256(
          ReactionDecrypted,
          KEY, 
          MedicalCommon.GenerateEncryptionSalt(school_id, StudentId, "StudentMedicalAllergy.Reaction"));

        if (string.IsNullOrEmpty(s))
          return null;

        return s;
      }
      set
      {
        ReactionDecrypted = 
          !string.IsNullOrEmpty(value)
            ? cEncryption.DecryptRJ256(
                value, 
                KEY,
                MedicalCommon.GenerateEncryptionSalt(school_id, StudentId, "StudentMedicalAllergy.Reaction"))
            : null;
      }
    }

    private string _minorTreatment;
    [DataMember(Name="MinorTreatment")]
    public string MinorTreatmentDecrypted
    {
      get { return _minorTreatment; }
      set
      {
        _minorTreatment = StringUtility.ScrubText(value);
      }
    }

    public string MinorTreatmentEncrypted
    {
      get
      {
        var s = cEncryption.EncryptRJ256(
          MinorTreatmentDecrypted,
          KEY, 
          MedicalCommon.GenerateEncryptionSalt(school_id, StudentId, "StudentMedicalAllergy.MinorTreatment"));

        if (string.IsNullOrEmpty(s))
          return null;

        return s;
      }
      set
      {
        MinorTreatmentDecrypted = 
          !string.IsNullOrEmpty(value)
            ? cEncryption.DecryptRJ256(
                value, 
                KEY,
                MedicalCommon.GenerateEncryptionSalt(school_id, StudentId, "StudentMedicalAllergy.MinorTreatment"))
            : null;
      }
    }

    private string _majorTreatment;
    [DataMember(Name="MajorTreatment")]
    public string MajorTreatmentDecrypted
    {
      get { return _majorTreatment; }
      set
      {
        _majorTreatment = StringUtility.ScrubText(value);
      }
    }

    public string MajorTreatmentEncrypted
    {
      get
      {
        var s = cEncryption.EncryptRJ256(
          MajorTreatmentDecrypted,
          KEY, 
          MedicalCommon.GenerateEncryptionSalt(school_id, StudentId, "StudentMedicalAllergy.MajorTreatment"));

        if (string.IsNullOrEmpty(s))
          return null;

        return s;
      }
      set
      {
        MajorTreatmentDecrypted = 
          !string.IsNullOrEmpty(value)
            ? cEncryption.DecryptRJ256(
                value, 
                KEY,
                MedicalCommon.GenerateEncryptionSalt(school_id, StudentId, "StudentMedicalAllergy.MajorTreatment"))
            : null;
      }
    }

    [DataMember]
    public List<StudentMedication> Medications { get; set; }
    
    /// <summary>
    /// Medication list serialized for the save call; GenerateXml returns an empty string when
    /// Medications is null.
    /// </summary>
    public string MedicationListXml
    {
      get
      {
        return StudentMedication.GenerateXml(Medications);
      }
    }

    [DataMember]
    public List<MedicalSecurityRole> Security { get; set; }

    public string SecurityListXml
    {
      get
      {
        return MedicalSecurityRole.GenerateXml(Security);
      }
    }

    [DataMember]
    public List<MedicalAttachment> Attachments { get; set; }
    
    /// <summary>
    /// Only the attachment list goes into this XML; the files themselves are handled by
    /// ManageAttachmentFiles after Save.
    /// </summary>
    public string AttachmentListXml
    {
      get
      {
        return MedicalAttachment.GenerateXml(Attachments);
      }
    }

    #endregion Database Interface

    #endregion Properties 
    
    #region Constructors

    public StudentMedicalAllergy()
    {

    }

    #endregion Constructors


    #region Actions

    public static StudentMedicalAllergy Get(int schoolId, int allergyId, int loggedInUserId)
    {
      return GetAllergy(schoolId, allergyId, loggedInUserId);
    }

    static StudentMedicalAllergy GetAllergy(int schoolId, int allergyId, int loggedInUserId)
    {
      // school_id is set before the provider call so it is already in place if the provider
      // assigns the encrypted properties, whose setters build their salt from it.
      var allergy = new StudentMedicalAllergy { school_id = schoolId};
      // The reader yields three result sets that must be read in this order: medications, security
      // roles, attachments. Each NextResult moves to the next set.
      using (var reader = DbProviderFactory.GetDbProvider(schoolId).StudentMedicalAllergyPrep(loggedInUserId, allergyId, allergy))
      {
        allergy.Medications = cCBO.FillList<StudentMedication>(reader, false);
        reader.NextResult();
        allergy.Security = cCBO.FillList<MedicalSecurityRole>(reader, false);
        reader.NextResult();
        allergy.Attachments = cCBO.FillList<MedicalAttachment>(reader, false);
      }

      // Id stays null or non-positive when the provider filled nothing, and a null Id compares
      // false here, so the caller gets null rather than an empty object.
      return allergy.Id > 0 ? allergy : null;
    }

    public static MedicalAttachment GetAttachment(int schoolId, int attachmentId, int loggedInUserId)
    {
      var attachment = new MedicalAttachment { school_id = schoolId};
      DbProviderFactory.GetDbProvider(schoolId).StudentMedicalAllergyAttachmentPrep(loggedInUserId, attachmentId, attachment);

      return attachment.Id > 0 ? attachment : null;
    }


    protected override int CreateObject(int loggedInUserId)
    {
      NotLoadedFromDb();

      // The id returned by Save is stored before attachments are handled, so attachment work only
      // follows a successful save; if Save throws, attachments are left untouched.
      Id = Save(loggedInUserId);

      // Manage attachments
      MedicalAttachment.ManageAttachmentFiles(Attachments, "studentallergy", school_id.Value , loggedInUserId);
      
      return Id.Value;
    }

    protected override int UpdateObject(int loggedInUserId)
    {
      NotLoadedFromDb();

      Save(loggedInUserId);

      // Manage attachments
      MedicalAttachment.ManageAttachmentFiles(Attachments, "studentallergy", school_id.Value , loggedInUserId);

      // Unlike CreateObject, the result of Save is discarded and 0 is returned.
      return 0;
    }

    private int Save(int loggedInUserId)
    {
      int result;
      try
      {
        result = DbProviderFactory.GetDbProvider(school_id.Value).StudentMedicalAllergySave(loggedInUserId, this);
      }
      catch (Exception ex)
      {
        // The provider failure is recognised by its message text, case-insensitively. The overlap
        // case becomes a cBLException carrying the same marker with the IllegalArguement code, and
        // any other exception is rethrown unchanged with its stack trace.
        if (ex.Message.IndexOf("ERR_STUDENTMEDICALALLERGY_DATESOVERLAP", StringComparison.OrdinalIgnoreCase) > -1)
        {
          throw new nBlExceptions.cBLException("ERR_STUDENTMEDICALALLERGY_DATESOVERLAP", nBlExceptions.ExceptionCode.IllegalArguement);
        }
        throw;
      }
      return result;
    }

    protected override int DeleteObject(int loggedInUserId)
    {
      // The record is reloaded before the delete because its attachment list is needed after the
      // row is gone; swapping these steps would leave nothing to look up.
      var allergy = GetAllergy(school_id.Value, Id.Value, loggedInUserId);
      NotLoadedFromDb();
      DbProviderFactory.GetDbProvider(school_id.Value).StudentMedicalAllergyDelete(loggedInUserId, this);
      if (allergy == null)
        return 0;
      
      // Delete the attachments
      var aDel = allergy.Attachments.Select(a => new MedicalAttachment { Id = a.Id, FileName = a.FileName, MarkForDelete = true}).ToList();
      // Each stored attachment is copied with only its Id and FileName and marked for delete, so
      // ManageAttachmentFiles removes every file the record had.
      MedicalAttachment.ManageAttachmentFiles(aDel, "studentallergy", school_id.Value, loggedInUserId);

      return 0;
    }
    
    #endregion Actions
  }

  #endregion class

}
