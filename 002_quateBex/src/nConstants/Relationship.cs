/*
 * Relationship ids the provider sends as @relationship_id. A candidate applying for himself is
 * related to himself as 6, the value the other copy of ApplyNewCandidate sends.
 */
namespace quateBex.nConstants
{
    public enum Relationship
    {
        Self = 6
    }
}
