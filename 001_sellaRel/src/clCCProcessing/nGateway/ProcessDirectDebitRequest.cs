/*
 * A payment taken from a bank account to a merchant account.
 */
using System;

namespace clCCProcessing.nGateway
{
    /// <summary>
    /// cBBPS.ProcessEFTasDirectDebit reads only MerchantAccountID, Amount, RoutingNumber and
    /// AccountNumber. An empty merchant id, an amount of zero or less, or an empty routing or
    /// account number fails there before anything is sent.
    /// </summary>
    public class ProcessDirectDebitRequest
    {
        public Guid MerchantAccountID { get; set; }
        public decimal Amount { get; set; }
        public string Comment { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string AccountHolder { get; set; }
        public string RoutingNumber { get; set; }
        public string AccountNumber { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostCode { get; set; }
    }
}
