/*
 * What a login by device key is told about the client: its operating system and browser, which the
 * device check records beside the device.
 */
namespace sellaRel.nSecurity
{
    public interface IClientInfo
    {
        string Os { get; }

        string Browser { get; }
    }
}
