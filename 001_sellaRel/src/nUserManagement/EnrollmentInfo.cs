/*
 * Reads every enrollment a student has had. Rows are mapped by column name into objects holding
 * the register id, grade and level descriptions, school, transfer flag, school-year label,
 * enrollment date and current-year flag. The school's data provider supplies the rows, and nothing
 * here filters or sorts them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nUserManagement {
	[DataContract]
	public class EnrollmentInfo : BaseObj {

		#region Properties

		[DataMember]
		[DALColumn("register_id")]
		public int RegisterId { get; set; }

		[DataMember]
		[DALColumn("short_description")]
		public string GradeDescription { get; set; }

		[DataMember]
		[DALColumn("level_description")]
		public string LevelDescription { get; set; }

		[DataMember]
		[DALColumn("transfer_school")]
		public bool TransferSchool { get; set; }

		[DataMember]
		[DALColumn("school")]
		public string School { get; set; }

		[DataMember]
		[DALColumn("school_year_label")]
		public string SchoolYearLabel { get; set; }

		[DataMember]
		[DALColumn("enroll_date")]
		public DateTime EnrollDate { get; set; }

		[DataMember]
		[DALColumn("current_year")]
		public bool CurrentYear { get; set; }

		#endregion

		#region Public

		#region DB Functions

		#region GET

		/// <summary>
		/// Returns a list of all enrollments ever for a given student ID. 
		/// Empty list is retunred if no enrollments returned
		/// </summary>
		/// <param name="schoolId"></param>
		/// <param name="userId"></param>
		/// <param name="loggedInUserId"></param>
		/// <returns></returns>
        public static List<EnrollmentInfo> GetEnrollmentsForStudentById(int schoolId, int userId, int loggedInUserId)
		{
			// Only userId reaches the query; the school is chosen through the provider lookup, and
			// the list keeps whatever order the provider returns.
			IDbDataProviderForUser _providerUser = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId);
			List<EnrollmentInfo> enrollments = cCBO.FillList<EnrollmentInfo>(_providerUser.EnrollmentsGetById(userId));
			return enrollments;
		}

		#endregion

		#endregion

		#endregion
	}
}
