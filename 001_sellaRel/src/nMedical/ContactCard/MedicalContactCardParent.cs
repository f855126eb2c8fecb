/*
 * Holds one parent's contact details for a student's medical contact card and loads all such rows
 * for a student through the school's provider. StudentId is mapped from its column, but it has no
 * DataMember, so it stays out of the data contract; only the name, phones and email are
 * serialized.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using sellaRel.nMedical.ContactCard;
using quateBex.nDalInterfaces;
using quateBex;

namespace sellaRel.nMedical.ContactCard
{
  /// <summary>
  /// Medical contact card parent class.
  /// </summary>
  [DataContract]
  public class MedicalContactCardParent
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
    /// Gets or sets the home phone.
    /// </summary>
    [DataMember]
    [DALColumn("home_phone")]
    public string HomePhone { get; set; }

    /// <summary>
    /// Gets or sets the cell phone.
    /// </summary>
    [DataMember]
    [DALColumn("cell_phone")]
    public string CellPhone { get; set; }

    /// <summary>
    /// Gets or sets the business phone.
    /// </summary>
    [DataMember]
    [DALColumn("business_phone")]
    public string BusinessPhone { get; set; }

    /// <summary>
    /// Gets or sets the email.
    /// </summary>
    [DataMember]
    [DALColumn("email")]
    public string Email { get; set; }
    #endregion

    /// <summary>
    /// Gets the medical contact card parents for a student.
    /// </summary>
    /// <param name="schoolId">The school id.</param>
    /// <param name="studentId">The student id.</param>
    /// <param name="loggedInUserId">The logged in user id.</param>
    /// <returns>List of medical contact card parents.</returns>
    public static List<MedicalContactCardParent> Get(int schoolId, int studentId, int loggedInUserId)
    {
      // The provider takes the logged-in user id first and the student id second, which is the
      // reverse of this method's parameter order, so keep that order when editing the call.
      return cCBO.FillList<MedicalContactCardParent>(DbProviderFactory.GetDbProvider(schoolId).StudentMedicalContactCardParentGet(loggedInUserId, studentId));
    }
  }
}
