/*
 * Where an admission application comes from, sent as @origin. One the candidate makes through
 * the admissions portal is 2, the value the other copy of ApplyNewCandidate sends.
 */
namespace quateBex.nConstants
{
    public enum AdmissionApplicationOrigin
    {
        Self = 2
    }
}
