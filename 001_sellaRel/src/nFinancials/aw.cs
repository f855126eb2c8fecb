/*
 * A start and an end kept together, as ValidateAmountDates pairs the dates of one deposit amount
 * range before ordering the ranges by their start.
 */
namespace sellaRel.nFinancials {
    public class aw<TStart, TEnd> {
        public aw(TStart start, TEnd end) {
            Start = start;
            End = end;
        }

        public TStart Start { get; }

        public TEnd End { get; }
    }
}
