/*
 * A month and year without a day, as card expiry dates are written.
 */
namespace clCCProcessing.nGateway
{
    public class FuzzyDate
    {
        public int Year { get; set; }
        public int Month { get; set; }
    }
}
