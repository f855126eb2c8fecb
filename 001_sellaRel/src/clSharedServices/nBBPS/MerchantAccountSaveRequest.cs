/*
 * Creates or (with ID set) changes a merchant account at a gateway.
 */
using System;

namespace clSharedServices.nBBPS
{
    public class MerchantAccountSaveRequest : ServiceRequest
    {
        public Guid ID { get; set; }
        public string Name { get; set; }
        public Guid GatewayID { get; set; }
        public Guid GatewayCurrencyID { get; set; }
        public string VendorID { get; set; }
        public string Password { get; set; }
        public FieldData[] AdditionalFields { get; set; }
        public CreditCard[] Cards { get; set; }
        public PROCESSMODECODES Processmode { get; set; }
    }
}
