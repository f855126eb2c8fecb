namespace sellaRel.nAdmissions.Process
{
    // Anomaly types that ApplicationProcess writes out: tests (1), connections (2, 3), schools (4, 5).
    public enum AnomalyTypes
    {
        Tests = 1,
        Siblings = 2,
        Children = 3,
        Schools = 4,
        Degrees = 5
    }
}
