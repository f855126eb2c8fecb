using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nMedical.ContactCard
{
  /// <summary>
  /// Medical contact card allergy, condition, medication class.
  /// </summary>
  [DataContract]
  public class MedicalContactCardAllergyConditionMedication
  {
    #region Properties

    /// <summary>
    /// Gets or sets the student id.
    /// </summary>
    [DALColumn("student_id")]
    public int StudentId { get; set; }

    /// <summary>
    /// Gets or sets the allergy.
    /// </summary>
    [DataMember]
    [DALColumn("allergy")]
    [DALColumn("condition")]
    [DALColumn("medication")]
    public string AllergyConditionMedication { get; set; }

    /// <summary>
    /// Gets or sets the notes decrypted.
    /// </summary>
    [DataMember(Name = "Notes")]
    public string NotesDecrypted { get; set; }

    /// <summary>
    /// Gets or sets the notes encrypted.
    /// </summary>
    [DALColumn("notes")]
    public string NotesEncrypted { get; set; }
    #endregion
  }
}
