/*
 * Stand-in for the outside payment processor: its answer to one request.
 */
namespace PaymentProcessor
{
    public sealed class Decision
    {
        public Decision(bool approved, string code, string message, string reference)
        {
            Reference = reference;
            Approved = approved;
            Code = code;
            Message = message;
        }

        public bool Approved { get; private set; }
        public string Code { get; private set; }
        public string Message { get; private set; }

        /// <summary>The processor's id of what it took or kept; null when it declined.</summary>
        public string Reference { get; private set; }
    }
}
