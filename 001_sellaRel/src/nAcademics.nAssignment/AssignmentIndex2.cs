/*
 * Codes of an assignment index record.
 */
namespace nAcademics.nAssignment
{
    public static class AssignmentIndex2
    {
        /// <summary>How an assignment is published: not at all, online, or open to all.</summary>
        public enum PublishInd
        {
            None = 0,
            Online = 1,
            Open = 2
        }
    }
}
