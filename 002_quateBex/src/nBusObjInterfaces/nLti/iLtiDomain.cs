 

/*
 * Contract for per-domain credentials under one provider: a domain string paired with its own
 * consumer key and shared secret.
 */
namespace   quateBex.nBusObjInterfaces.nLti
{
    /// <summary>
    /// This provides domain level settings for ltp Tool Providers and Tool Consumers
    /// </summary>
    public interface ILtiDomain : quateBex.nBusObjInterfaces.IBaseObj
    {

        int DomainId { get; set; }
        int ProviderId { get; set; }
        string Domain { get; set; }
        string ConsumerKey { get; set; }
        string SharedSecret { get; set; }
      
    }
}
