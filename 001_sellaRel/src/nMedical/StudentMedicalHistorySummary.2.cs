/*
 * Loads a student's medical history rows through the school's database provider and maps their
 * columns onto these summary objects. It then decrypts the comments and description columns into
 * separate plaintext properties. Only the plaintext properties carry DataMember, under the names
 * Comments and Description, so serialization never exposes the stored ciphertext. Each decryption
 * uses StudentMedicalHistory.KEY and a salt built from the school, the student and a label for
 * that field.
 */
using System;
using System.Collections.Generic;
using quateBex;
using System.Runtime.Serialization;
using clEnum;
using quateBex.cBusObj;
using sellaRel.nTools;

namespace sellaRel.nMedical
{
	[DataContract]
	public class StudentMedicalHistorySummary
	{
		[DataMember]
		[DALColumn("id")]
		public int? Id { get; set; }
		[DALColumn("student_id")]
		[DataMember]
		public int StudentId { get; set; }
		[DataMember]
		[DALColumn("date")]
		public DateTime Date { get; set; }
		[DataMember]
		[DALColumn("medical_history_category_id")]
		public int MedicalHistoryCategoryId { get; set; }

		[DataMember]
		[DALColumn("medical_history_category_description")]
		public string MedicalHistoryCategoryDescription { get; set; }

		/// <summary>
		/// This is not mapped from a column; only StudentMedicalHistoryList fills it.
		/// </summary>
		[DataMember(Name = "Comments")]
		public string CommentsDecrypted { get; set; }

		[DataMember(Name = "Description")]
		public string DescriptionDecrypted { get; set; }

		/// <summary>
		/// This holds the raw column value and is left out of serialization.
		/// </summary>
		[DALColumn("comments")]
		public string CommentsEncrypted { get; set; }

		[DALColumn("description")]
		public string DescriptionEncrypted { get; set; }

		public static List<StudentMedicalHistorySummary> StudentMedicalHistoryList(int schoolId, int studentId, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "StudentMedicalHistorySummary.StudentMedicalHistoryList", cEnum.ActionType.Listing);

			var resultList = cCBO.FillList<StudentMedicalHistorySummary>(DbProviderFactory.GetDbProvider(schoolId).StudentMedicalHistoryList(studentId));

			// now decrypt the comments

			resultList.ForEach(item =>
				{
					// A null or empty column skips decryption, so the plaintext property stays
					// null.
					if(!String.IsNullOrEmpty(item.CommentsEncrypted))
					{
						// The salt label must be the same one used when the comment was encrypted,
						// or the original text cannot be recovered.
						item.CommentsDecrypted = cEncryption.DecryptRJ256(item.CommentsEncrypted, 
																	StudentMedicalHistory.KEY,
																	MedicalCommon.GenerateEncryptionSalt(schoolId, studentId, "StudentMedicalHistory.Comments"));
					}

					if(!String.IsNullOrEmpty(item.DescriptionEncrypted))
					{
						item.DescriptionDecrypted = cEncryption.DecryptRJ256(item.DescriptionEncrypted, 
																	StudentMedicalHistory.KEY,
																	MedicalCommon.GenerateEncryptionSalt(schoolId, studentId, "StudentMedicalHistory.Description"));
					}
				});

			return resultList;
		}
	}
}
