namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForOffer
    {
        void OfferCreditSave(string creditXml, int masterUserId);
    }
}
