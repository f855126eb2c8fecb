using System;

namespace quateBex.nBusObjInterfaces.nCCProcessing
{
    public interface IRecurringPaymentCc : IBaseObj
    {
        int RecurringPaymentId { get; set; }
        int PsPaymentTypeId { get; set; }
        int LastFour { get; set; }
        Guid CardIdentifier { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
        string CardNumber { get; set; }
        int ExpiryMonth { get; set; }
        int ExpiryYear { get; set; }


        string CardHolderName { get; set; }
    }
}
