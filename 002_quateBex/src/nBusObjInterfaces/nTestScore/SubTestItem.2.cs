namespace quateBex.nBusObjInterfaces.nTestScore
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SubTestItem
    {
        [DataMember]
        [DALColumn("test_subtype_id")]
        public int TestSubtypeId { get; set; }

        [DALColumn("score")]
        [DataMember]
        public int? Score { get; set; }

        [DALColumn("percentile")]
        [DataMember]
        public int? Percentile { get; set; }

        [DALColumn("scale")]
        [DataMember]
        public int? Scale { get; set; }

        [DataMember]
        [DALColumn("stanie")]
        public int? Stanie { get; set; }
    }
}
