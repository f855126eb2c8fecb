/*
 * Holds one card transaction log row: payer names, date, id, result, charge amount and comment,
 * handling date, client IP, and optional instance, Ps log and recurring payment links.
 */
using System;

namespace quateBex.nBusObjInterfaces.nCCProcessing
{
    public interface ITransactionLog : IBaseObj
    {
        int TransactionPk { get; set; }			//			Int32	
        string TransactionFirstName { get; set; }		//			String	
        string TransactionLastName { get; set; }		//			String	
        DateTime TransactionDate { get; set; }		//			DateTime	
        string TransactionId { get; set; }		//			String		
        string TransactionResult { get; set; }		//			String	
        /// <summary>
        /// The amount is a double here, while the other payment contracts hold amounts as decimal.
        /// </summary>
        double ChargeAmount { get; set; }		//			Double	
        string ChargeComment { get; set; }		//			String	
        DateTime PaymentHandledDate { get; set; }
        string ClientIPAddress { get; set; }		//			String	
        int? InstanceId { get; set; }		//			Int32		
        int? PsLogId { get; set; }
        int? PsRecurringPaymentId { get; set; }
    }
}
