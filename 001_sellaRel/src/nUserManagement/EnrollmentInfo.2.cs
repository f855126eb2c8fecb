/*
 * Defines the shape of a student's enrollment record and loads every enrollment for one student
 * through the school's user data provider, logging the read first.
 */
using quateBex;
using quateBex.nDalInterfaces;
using clEnum.cEnum;
using System;
using System.Collections.Generic;

namespace sellaRel.nUserManagement
{
    /// <summary>
    ///     Business class object to enrollment registration information
    /// </summary>
    public class EnrollmentInfo : BaseObj
    {
        #region private data members

        private int _registerId;
        private string _schoolYearLabel;
        private string _gradeDescription;
        private DateTime _enrollDate;
        private bool _currentYear;

        #endregion

        #region properties

        [DALColumn("register_id")]
        public int RegisterId
        {
            get => _registerId;
            set => _registerId = value;
        }

        [DALColumn("short_description")]
        public string GradeDescription
        {
            get => _gradeDescription;
            set => _gradeDescription = value;
        }

        [DALColumn("school_year_label")]
        public string SchoolYearLabel
        {
            get => _schoolYearLabel;
            set => _schoolYearLabel = value;
        }

        [DALColumn("enroll_date")]
        public DateTime EnrollDate
        {
            get => _enrollDate;
            set => _enrollDate = value;
        }

        [DALColumn("current_year")]
        public bool CurrentYear
        {
            get => _currentYear;
            set => _currentYear = value;
        }

        #endregion

        #region public static methods

        /// <summary>
        ///     Get enrollments for student
        /// </summary>
        public static List<EnrollmentInfo> GetEnrollmentsForStudentById(int schoolId, int userId, int loggedInUserId)
        {
            // Logging runs before the fetch, so a read is recorded even if the query then fails.
            cLogger.LogBLAction(schoolId, loggedInUserId, "GetEnrollmentsForStudentById", ActionType.Read);

            List<EnrollmentInfo> lst =
                cCBO.FillList<EnrollmentInfo>(
                    ((IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId)).EnrollmentsGetById(schoolId,
                        userId));

            return lst;
        }

        #endregion
    }
}
