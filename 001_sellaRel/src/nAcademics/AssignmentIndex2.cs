/*
 * One assignment as given (an assignment index). PublishInd holds the values of its publish
 * indicator as Assignment2 reads them from a section row: 1 when publish_ind is set (published
 * online), 2 when publish_on_assigned_ind is set (open from the assigned date).
 */
namespace sellaRel.nAcademics
{
    public class AssignmentIndex2
    {
        public enum PublishInd
        {
            Online = 1,
            Open = 2
        }
    }
}
