namespace quateBex.nBusObjInterfaces.nP3Engine
{
    using System;

    public interface ISourceVersion
    {
        int SourceVersionId { get; set; }
        string Version { get; set; }
        DateTime DeployDate { get; set; }
        string SourceType { get; set; }
    }
}
