/*
 * Reads a student's medical history entries for listing. DALColumn maps the database columns onto
 * the encrypted properties, and the comments and description are then decrypted into the plain
 * properties. Only the plain forms and the unencrypted columns are data members.
 */
namespace sellaRel.nMedical
{
  #region using
  using System;
  using System.Collections.Generic;
  using System.Runtime.Serialization;
  using sellaRel.nTools;
  using quateBex;
  #endregion using

  [DataContract]
  public class StudentMedicalHistorySummary
  {

    #region Properties
    #region Business object properties

    #endregion Business object properties

    #region Database Interface
    [DALColumn("id")]
    [DataMember]
    public int? Id { get; set; }

    [DALColumn("student_id")]
    [DataMember]
    public int StudentId { get; set; }

    [DataMember]
    [DALColumn("date")]
    public DateTime Date { get; set; }

    [DALColumn("medical_history_category_id")]
    [DataMember]
    public int MedicalHistoryCategoryId { get; set; }

    [DataMember]
    [DALColumn("medical_history_category_description")]
    public string MedicalHistoryCategoryDescription { get; set; }

    /// <summary>
    /// Has no column mapping and is set only by decryption in StudentMedicalHistoryList. It is
    /// serialized under the name Comments.
    /// </summary>
    [DataMember(Name = "Comments")]
    public string CommentsDecrypted { get; set; }

    [DataMember(Name = "Description")]
    public string DescriptionDecrypted { get; set; }

    [DALColumn("comments")]
    public string CommentsEncrypted { get; set; }

    [DALColumn("description")]
    public string DescriptionEncrypted { get; set; }
    #endregion Database Interface

    #endregion Properties

    #region Actions

    #region GetCollections

    /// <summary>
    /// The salt comes from the method's schoolId and studentId, not from each row's StudentId. It
    /// uses StudentMedicalHistory's key and field labels, which must match those the values were
    /// encrypted with.
    /// </summary>
    public static List<StudentMedicalHistorySummary> StudentMedicalHistoryList(int schoolId, int studentId, int loggedInUserId)
    {
      var list = DbProviderFactory.GetDbProvider(schoolId).StudentMedicalHistoryList(loggedInUserId, studentId).FillList<StudentMedicalHistorySummary>();
      list.ForEach((item) =>
        {
          // Null or empty ciphertext is skipped, leaving the plain property at its default null.
          if (!string.IsNullOrEmpty(item.CommentsEncrypted))
          {
            item.CommentsDecrypted = cEncryption.DecryptRJ256(
              item.CommentsEncrypted,
              StudentMedicalHistory.KEY,
              MedicalCommon.GenerateEncryptionSalt(schoolId, studentId, "StudentMedicalHistory.Comments"));
          }

          // Description uses its own label, so its salt differs from the one used for Comments.
          if (!string.IsNullOrEmpty(item.DescriptionEncrypted))
          {
            item.DescriptionDecrypted = cEncryption.DecryptRJ256(
              item.DescriptionEncrypted,
              StudentMedicalHistory.KEY,
              MedicalCommon.GenerateEncryptionSalt(schoolId, studentId, "StudentMedicalHistory.Description"));
          }
        });

      return list;
    }

    #endregion GetCollections

    #endregion Actions
  }
}
