/*
 * Turns a schedule-maker enrollment status into the short label shown to users.
 */
using clEnum.cEnum;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;


namespace sellaRel.nScheduleMaker
{
    public static class Common
	{
        public static string BuildScheduleMakerEnrollmentStatus(ScheduleMakerEnrollmentStatus status)
        {
            switch (status)
            {
                case ScheduleMakerEnrollmentStatus.Done:
                    return "Done";
                case ScheduleMakerEnrollmentStatus.Enrolling:
                    return "In progress";
                case ScheduleMakerEnrollmentStatus.Error_SectionNotFound:
                    return "No section for required course";
                case ScheduleMakerEnrollmentStatus.Error_SectionIsFull:
                    return "No space in requested course";
                default:
                    // Any status not listed here, including enum members added later, maps to
                    // null, so callers must handle a missing label.
                    return null;
            }
        }
	}
}
