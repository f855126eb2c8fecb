namespace clEnum.nProcessAnomaly
{
    public static class ProcessAnomaly
    {
        /// <summary>
        /// Anomaly types of an admissions form process: tests (1), connections (2, 3),
        /// schools (4, 5) and prospect fields (6 - 15).
        /// </summary>
        public enum AnomalyType
        {
            Tests = 1,
            Contact = 2,
            Employment = 3,
            SchoolName = 4,
            SchoolAddress = 5,
            HouseholdPersons = 12
        }
    }
}
