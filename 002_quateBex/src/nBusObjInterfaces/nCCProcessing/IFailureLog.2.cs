namespace quateBex.nBusObjInterfaces.nCCProcessing
{
    public interface IFailureLog : IBaseObj
    {
        string XmlInfo1 { get; set; }
        string XmlInfo2 { get; set; }
        string XmlInfo3 { get; set; }
        string XmlInfo4 { get; set; }
        string XmlInfo5 { get; set; }
        string XmlInfo6 { get; set; }
        string ReasonMessage { get; set; }
        string ClientIPAddress { get; set; }

        int? InstanceId { get; set; }
        int? TransPK { get; set; }
        int? PsLogId { get; set; }
    }
}
