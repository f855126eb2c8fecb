/*
 * Holds the billing street, city, state, post code and country for one recurring payment, keyed by
 * RecurringPaymentId.
 */

namespace quateBex.nBusObjInterfaces.nCCProcessing
{
    public interface IRecurringPaymentAddress : IBaseObj
    {
        int RecurringPaymentId { get; set; }
        string StreetAddress { get; set; }
        string City { get; set; }
        string State { get; set; }
        string PostCode { get; set; }
        string Country { get; set; }
    }
}
