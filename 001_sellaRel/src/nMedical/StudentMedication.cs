/*
 * Defines a student's medication record and a read-only summary of it. StudentMedication encrypts
 * its notes on read and decrypts them on write with a salt built from the school, the student and
 * a field label. It saves through the data provider with the same date-overlap translation used
 * for allergies, and can turn a list of itself into XML for a parent record's save.
 * StudentMedicationSummary builds a per-student list from a reader with three result sets: the
 * medications, then allergy descriptions and condition descriptions linked to them by medication
 * id.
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
  using clEnum;
  #endregion using

  [DataContract]
  public class StudentMedication : BaseObj, quateBex.nBusObjInterfaces.nMedical.IStudentMedication
  {
    #region Properties



    #region Database Interface

    [DALColumn("id")]
    [DataMember]
    public int? Id { get; set; }

    [DataMember]
    public int StudentId { get; set; }

    [DALColumn("medication_id")]
    [DataMember]
    public int MedicationId { get; set; }

    [DataMember]
    [DALColumn("medication_location_id")]
    public int MedicationLocationId { get; set; }

    /// <summary>
    /// Dosage is scrubbed on every assignment, so GenerateXml always writes the scrubbed text.
    /// </summary>
    private string _dosage;
    [DataMember]
    [DALColumn("dosage")]
    public string Dosage
    {
      get { return _dosage; }
      set
      {
        _dosage = StringUtility.ScrubText(value);
      }
    }

    [DataMember]
    [DALColumn("dosage_frequency_per_day")]
    public int? DosageFrequencyPerDay { get; set; }

    [DALColumn("dosage_frequency_code")]
    [DataMember]
    public cEnum.StudentMedicationDosageFrequencies DosageFrequencyCode{ get; set; }

    [DataMember]
    [DALColumn("dosage_monday")]
    public bool DosageMonday { get; set; }

    [DALColumn("dosage_tuesday")]
    [DataMember]
    public bool DosageTuesday { get; set; }

    [DALColumn("dosage_wednesday")]
    [DataMember]
    public bool DosageWednesday { get; set; }

    [DALColumn("dosage_thursday")]
    [DataMember]
    public bool DosageThursday { get; set; }

    [DataMember]
    [DALColumn("dosage_friday")]
    public bool DosageFriday { get; set; }

    [DataMember]
    [DALColumn("dosage_saturday")]
    public bool DosageSaturday { get; set; }

    [DALColumn("dosage_sunday")]
    [DataMember]
    public bool DosageSunday { get; set; }

    [DataMember]
    public DateTime Start { get; set; }

    [DataMember]
    public DateTime? End { get; set; }

    private string _notes;
    [DataMember(Name="Notes")]
    public string NotesDecrypted
    {
      get { return _notes; }
      set
      {
        _notes = StringUtility.ScrubText(value);
      }
    }

    public string NotesEncrypted
    {
      get
      {
        // Same scheme as the allergy fields, with label "StudentMedication.Notes".
        // StudentMedicationSummary decrypts with this same label, so the two must stay equal.
        var s = cEncryption.EncryptRJ256(
          NotesDecrypted,
          KEY, 
          MedicalCommon.GenerateEncryptionSalt(school_id, StudentId, "StudentMedication.Notes"));

        // Blank or whitespace-only ciphertext is also treated as absent here, unlike the allergy
        // fields, which only test for empty.
        if (string.IsNullOrWhiteSpace(s))
          return null;

        return s;
      }
      set
      {
        // Whitespace-only stored text is likewise not decrypted and assigns null through the plain
        // setter.
        NotesDecrypted = 
          !string.IsNullOrWhiteSpace(value)
            ? cEncryption.DecryptRJ256(
                value, 
                KEY,
                MedicalCommon.GenerateEncryptionSalt(school_id, StudentId, "StudentMedication.Notes"))
            : null;
      }
    }

    /// <summary>
    /// Nullable flag; only a true value makes GenerateXml emit mark_for_delete, so null and false
    /// both keep the item.
    /// </summary>
    [DataMember]
    public bool? MarkForDelete { get; set; }
    #endregion Database Interface
    // Placeholder: supply the real 32-byte key.
    internal static readonly byte[] KEY = new byte[32];

    /// <summary>
    /// Lists of ids that GenerateXml does not write.
    /// </summary>
    [DataMember]
    public List<int> Allergies { get; set; }
    [DataMember]
    public List<int> Conditions { get; set; }

    [DataMember]
    public List<MedicalSecurityRole> Security { get; set; }

    public string SecurityListXml
    {
      get
      {
        return MedicalSecurityRole.GenerateXml(Security);
      }
    }
    
    #endregion Properties

    #region Constructors

    public StudentMedication()
    {
    }


    #endregion Constructors

    #region Actions

    #region GetCollections
    public static StudentMedication Get(int schoolId, int medicationId, int loggedInUserId)
    {
      var ret = new StudentMedication { school_id = schoolId };
      // The provider fills ret from the record and returns a reader whose rows are the security
      // roles. A null or non-positive Id afterwards yields null.
      ret.Security = DbProviderFactory.GetDbProvider(schoolId).StudentMedicationPrep(loggedInUserId, medicationId, ret).FillList<MedicalSecurityRole>();

      return ret.Id > 0 ? ret : null;
    }

    /// <summary>
    /// This overload looks the medication up by student and medication id through a different
    /// provider call and loads no security roles, so Security stays null.
    /// </summary>
    public static StudentMedication Get(int schoolId, int studentId, int medicationId, int loggedInUserId)
    {
      var ret = new StudentMedication { school_id = schoolId };

      DbProviderFactory.GetDbProvider(schoolId).StudentMedicationCurrentPrep(loggedInUserId, studentId, medicationId, ret);

      return ret.Id > 0 ? ret : null;
    }

    protected override int CreateObject(int loggedInUserId)
    {
      NotLoadedFromDb();
      // Save's result becomes the new Id here, while UpdateObject discards it and returns 0.
      Id = Save(loggedInUserId);

      return Id.Value;
    }

    protected override int UpdateObject(int loggedInUserId)
    {
      NotLoadedFromDb();
      Save(loggedInUserId);

      return 0;
    }

    private int Save(int loggedInUserId)
    {
      int result;
      try
      {
        result = DbProviderFactory.GetDbProvider(school_id.Value).StudentMedicationSave(loggedInUserId, this);
      }
      catch (Exception ex)
      {
        // Same translation as for allergies: when the overlap marker is found in the message, in
        // any letter case, it becomes a cBLException with IllegalArguement; other failures are
        // rethrown with their original stack trace.
        if (ex.Message.IndexOf("ERR_STUDENTMEDICATION_DATESOVERLAP", StringComparison.OrdinalIgnoreCase) > -1)
        {
          throw new nBlExceptions.cBLException("ERR_STUDENTMEDICATION_DATESOVERLAP", nBlExceptions.ExceptionCode.IllegalArguement);
        }
        throw;
      }
      return result;
    }

    protected override int DeleteObject(int loggedInUserId)
    {
      NotLoadedFromDb();
      // Deletes only the row; unlike allergies, no attachment files are cleaned up.
      DbProviderFactory.GetDbProvider(school_id.Value).StudentMedicationDelete(loggedInUserId, this);

      return 0;
    }

    public static string GenerateXml(IEnumerable<StudentMedication> medications)
    {
      // A null sequence yields an empty string rather than an empty medications element, while an
      // empty non-null sequence is still passed to ToXml.
      if (medications != null)
      {
        return medications.ToXml("medications", (writer, item) =>
        {
          // Items without an Id omit student_medication_id altogether.
          if (item.Id != null)
          {
            writer.WriteAttributeString("student_medication_id", item.Id.ToString());
          }
          writer.WriteAttributeString("medication_id", item.MedicationId.ToString());
          writer.WriteAttributeString("medication_location_id", item.MedicationLocationId.ToString());

          // May be empty
          if (!string.IsNullOrEmpty(item.Dosage))
          {
            writer.WriteAttributeString("dosage", item.Dosage);
          }

          if (item.DosageFrequencyPerDay != null)
          {
            writer.WriteAttributeString("dosage_frequency_per_day", item.DosageFrequencyPerDay.ToString());
          }
          // The frequency code is written as the enum's integer value and each weekday flag as "1"
          // or "0". For example, an item with no Id, MedicationId 5, location 2, empty Dosage,
          // null frequency per day and only DosageMonday set yields medication_id="5",
          // medication_location_id="2", the code, dosage_monday="1" and "0" for the other six
          // days. It has no student_medication_id, dosage or dosage_frequency_per_day. Start, End,
          // Notes and StudentId are never written.
          writer.WriteAttributeString("dosage_frequency_code", ((int)item.DosageFrequencyCode).ToString());
          writer.WriteAttributeString("dosage_monday", item.DosageMonday ? "1" : "0");
          writer.WriteAttributeString("dosage_tuesday", item.DosageTuesday ? "1" : "0");
          writer.WriteAttributeString("dosage_wednesday", item.DosageWednesday ? "1" : "0");
          writer.WriteAttributeString("dosage_thursday", item.DosageThursday ? "1" : "0");
          writer.WriteAttributeString("dosage_friday", item.DosageFriday ? "1" : "0");
          writer.WriteAttributeString("dosage_saturday", item.DosageSaturday ? "1" : "0");
          writer.WriteAttributeString("dosage_sunday", item.DosageSunday ? "1" : "0");
          // mark_for_delete appears only when the flag is true; there is no "0" form.
          if (item.MarkForDelete != null)
          {
            if (item.MarkForDelete.Value)
            {
              writer.WriteAttributeString("mark_for_delete", "1");
            }
          }
        });
      }
      return "";
    }

    #endregion GetCollections
      
    #endregion Actions 
  }

  /// <summary>
  /// A flat read model without DataContract, filled by DALColumn mapping, carrying allergy and
  /// condition descriptions as text rather than ids.
  /// </summary>
  public class StudentMedicationSummary
  {
    #region Properties
    #region Business object properties

    #endregion Business object properties

    #region Database Interface

    [DALColumn("id")]
    public int Id { get; set; }

    [DALColumn("medication")]
    public string Medication { get; set; }

    private string _dosage;
    [DALColumn("dosage")]
    public string Dosage
    {
      get { return _dosage; }
      set
      {
        _dosage = StringUtility.ScrubText(value);
      }
    }

    [DALColumn("dosage_frequency_per_day")]
    public int? DosageFrequencyPerDay { get; set; }

    [DALColumn("dosage_frequency_code")]
    public cEnum.StudentMedicationDosageFrequencies DosageFrequencyCode{ get; set; }

    [DALColumn("dosage_monday")]
    public bool DosageMonday { get; set; }

    [DALColumn("dosage_tuesday")]
    public bool DosageTuesday { get; set; }

    [DALColumn("dosage_wednesday")]
    public bool DosageWednesday { get; set; }

    [DALColumn("dosage_thursday")]
    public bool DosageThursday { get; set; }

    [DALColumn("dosage_friday")]
    public bool DosageFriday { get; set; }

    [DALColumn("dosage_sunday")]
    public bool DosageSunday { get; set; }

    [DALColumn("dosage_saturday")]
    public bool DosageSaturday { get; set; }

    [DALColumn("start")]
    public DateTime Start { get; set; }

    [DALColumn("end")]
    public DateTime? End { get; set; }

    /// <summary>
    /// Has no column mapping and is set only by StudentMedicationList from NotesEncrypted.
    /// </summary>
    public string NotesDecrypted { get; set; }

    [DALColumn("notes")]
    public string NotesEncrypted { get; set; }

    /// <summary>
    /// Stay null for a medication with no linked rows, because each list is created only when its
    /// first matching row arrives.
    /// </summary>
    public List<string> Allergies { get; set; }
    public List<string> Conditions { get; set; }

    #region helper class
    /// <summary>
    /// Row shape shared by the allergy and the condition result sets: the medication id a
    /// description belongs to, and the description itself.
    /// </summary>
    public class AllergyConditionResult
    {
      [DALColumn("student_medication_id")]
      public int StudentMedicationId { get; set; }

      [DALColumn("description")]
      public string Description { get; set; }
    }
    #endregion helper class
    #endregion Database Interface

    #endregion Properties

    #region Actions

    #region GetCollections

    public static List<StudentMedicationSummary> StudentMedicationList(int schoolId, int studentId, int loggedInUserId)
    {
      List<StudentMedicationSummary> med;
      // The reader's result sets must be consumed in order: medications, then allergies, then
      // conditions.
      using (var reader = DbProviderFactory.GetDbProvider(schoolId).StudentMedicationList(loggedInUserId, studentId))
      {
        med = reader.FillList<StudentMedicationSummary>(false);

        // When FillList gives null, the allergy and condition sets are never read and null is
        // returned.
        if (med != null)
        {
          // Key and salt are computed once because every row belongs to the studentId passed in.
          // The label must match the one StudentMedication.NotesEncrypted encrypts with.
          var key = StudentMedication.KEY;
          var salt = MedicalCommon.GenerateEncryptionSalt(schoolId, studentId, "StudentMedication.Notes");
          foreach (var item in med)
          {
            if (!string.IsNullOrEmpty(item.NotesEncrypted))
            {
              item.NotesDecrypted = cEncryption.DecryptRJ256(
                    item.NotesEncrypted,
                    key,
                    salt);
            }
            else
            {
              item.NotesDecrypted = null;
            }
          }
          reader.NextResult();
          var allergyConditions = reader.FillList<AllergyConditionResult>(false);
          // Each description is attached to the medication whose Id equals its
          // StudentMedicationId, found by a linear search, and rows with no match are dropped. For
          // example, with medications 7 and 9 and allergy rows (7, A), (7, B), (12, C), medication
          // 7 gets [A, B], 9 keeps Allergies null and C is ignored.
          foreach (var result in allergyConditions)
          {
            var smedSum = med.FirstOrDefault((b) => b.Id == result.StudentMedicationId);
            if (smedSum != null)
            {
              if (smedSum.Allergies == null)
              {
                smedSum.Allergies = new List<string>();
              }
              smedSum.Allergies.Add(result.Description);
            }
          }
          reader.NextResult();
          // The same row type is reused for the condition set, which is linked to Conditions in
          // the same way.
          allergyConditions = reader.FillList<AllergyConditionResult>(false);
          foreach (var result in allergyConditions)
          {
            var smedSum = med.FirstOrDefault((b) => b.Id == result.StudentMedicationId);
            if (smedSum != null)
            {
              if (smedSum.Conditions == null)
              {
                smedSum.Conditions = new List<string>();
              }
              smedSum.Conditions.Add(result.Description);
            }
          }
        }
      }
      // Null only when the first result set gave no list; otherwise every item has decrypted notes
      // and whatever allergies and conditions matched.
      return med;
    }

    #endregion GetCollections

    #endregion Actions
  }
}
