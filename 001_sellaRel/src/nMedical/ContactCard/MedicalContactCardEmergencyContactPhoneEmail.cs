using System.Runtime.Serialization;
using quateBex;

namespace sellaRel.nMedical.ContactCard
{
  /// <summary>
  /// Medical contact card emergency contact phone email.
  /// </summary>
  [DataContract]
  public class MedicalContactCardEmergencyContactPhoneEmail
  {
    #region Properties

    /// <summary>
    /// Gets or sets the student id.
    /// </summary>
    [DALColumn("student_id")]
    public int StudentId { get; set; }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    [DataMember]
    [DALColumn("name")]
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the relationship.
    /// </summary>
    [DataMember]
    [DALColumn("relationship")]
    public string Relationship { get; set; }

    /// <summary>
    /// Gets or sets the phone / email.
    /// </summary>
    [DataMember]
    [DALColumn("phone_number")]
    [DALColumn("email")]
    public string PhoneEmail { get; set; }
    #endregion
  }
}
