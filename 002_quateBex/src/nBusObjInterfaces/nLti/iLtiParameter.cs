/*
 * Contract for one named parameter value with its own id, tied to both a tool id and a provider
 * id; both are non-nullable ints, so each row always names a tool and a provider.
 */
namespace quateBex.nBusObjInterfaces.nLti
{
    /// <summary>
    /// Stores parameter data for tool providers gallery, domain and specific providers.
    /// This includes both standard LTI parameters and custom parameters.
    /// PName is the parameter name ex: LtiOutcome<br/>
    /// PVal stores the parameter value ex: ActiveInd|CreatedDate|ModifiedDate
    /// </summary>
    public interface ILtiParameter : quateBex.nBusObjInterfaces.IBaseObj
    {
        int ParameterId { get; set; }
        int ToolId { get; set; }
        int ProviderId { get; set; }
        string PName { get; set; }
        string PVal { get; set; }
    }

}
