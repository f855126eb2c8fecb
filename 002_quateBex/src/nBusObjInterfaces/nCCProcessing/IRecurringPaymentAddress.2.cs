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
