/*
 * Declares payment gateway reads, a save of account credentials and currency for the master user,
 * and a template save keyed by a Guid.
 */
using System;
using System.Data;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForPaymentServices
    {

        void BBSPTemplateSave(int loggedInUser, Guid templateId);

        IDataReader GatewayGet(int gatewaySettingsId);
        IDataReader GatewayList();
        int PaymentServicesSave(int masterUserId, string userName, string password, string currency);
    }
}
