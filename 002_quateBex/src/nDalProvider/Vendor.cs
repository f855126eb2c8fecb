namespace quateBex.nDalProvider
{
    /// <summary>
    /// Vendors that callers name by enum: the agent vendor, whose roles are linked to the inbox
    /// integration.
    /// </summary>
    public enum Vendor
    {
        EscholarAgentVendor = 0
    }
}
