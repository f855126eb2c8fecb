/*
 * Carries one athletic enrolment of a user, a section with its offering, group, level and school
 * year, and loads a user's enrolments from the data provider. Unlike the other business objects
 * here, it does not derive from BaseObj and calls cCBO.FillList directly.
 */
using System.Collections.Generic;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nUserManagement
{
    public class AthleticEnrollment
    {
        /// <summary>
        /// Backs Id, which maps the section_id column.
        /// </summary>
        private int _sectionId;
        private string _schoolYearLabel;
        private int _offeringId;
        private string _groupName;
        private int _levelNum;
        private string _levelDescription;
        private bool _currentYear;

        [DALColumn("section_id")]
        public int Id
        {
            get { return _sectionId; }
            set { _sectionId = value; }
        }

        [DALColumn("school_year_label")]
        public string SchoolYearLabel
        {
            get { return _schoolYearLabel; }
            set { _schoolYearLabel = value; }
        }

        [DALColumn("offering_id")]
        public int OfferingId
        {
            get { return _offeringId; }
            set { _offeringId = value; }
        }

        [DALColumn("group_name")]
        public string GroupName
        {
            get { return _groupName; }
            set { _groupName = value; }
        }

        [DALColumn("level_num")]
        public int LevelNum
        {
            get { return _levelNum; }
            set { _levelNum = value; }
        }

        [DALColumn("level_description")]
        public string LevelDescription
        {
            get { return _levelDescription; }
            set { _levelDescription = value; }
        }

        [DALColumn("current_year")]
        public bool CurrentYear
        {
            get { return _currentYear; }
            set { _currentYear = value; }
        }

        /// <summary>
        /// Casts the school's provider to IDbDataProviderForUser and returns every row that
        /// AthleticsEnrollmentGetByUserId yields. No filtering on CurrentYear happens here, so
        /// callers can check that flag on each item.
        /// </summary>
        public static List<AthleticEnrollment> GetCurrentAthleticEnrollmentForUser(int schoolId, int userId)
        {
            var provider = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillList<AthleticEnrollment>(provider.AthleticsEnrollmentGetByUserId(userId));
        }
    }
}
