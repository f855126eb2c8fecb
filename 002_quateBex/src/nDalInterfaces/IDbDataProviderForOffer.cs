/*
 * Declares one write that saves offer credits, passed as an XML string, together with the master
 * user id.
 */
namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForOffer
    {
        void OfferCreditSave(string creditXml, int masterUserId);
    }
}
