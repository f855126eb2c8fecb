/*
 * Declares a memberless enum; default(CandidateDecision) is the unnamed 0.
 */
namespace clEnum.cEnum
{
    public enum CandidateDecision
    {
    }
}
