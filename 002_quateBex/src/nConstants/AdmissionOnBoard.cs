/*
 * The @onBoard_ind value of the admissions calls. All prospect actions are included as 1, the
 * value the other copies of AdmissionOptionsSave and ProspectInterviewDelete send.
 */
namespace quateBex.nConstants
{
    public enum AdmissionOnBoard
    {
        IncludeAll = 1
    }
}
