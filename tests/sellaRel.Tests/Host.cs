namespace sellaRel.Tests
{
    // What the host fixes for every test: one school, one user (the stand-in database of App.config).
    internal static class Host
    {
        public const int SchoolId = 12;
        public const int UserId = 7001;
    }
}
