namespace quateBex.nBusObjInterfaces.nTestScore
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Class SubTestItem, used for passing data between the web tier and middle tier.
    /// </summary>
    [DataContract]
    public class SubTestItem
    {
        /// <summary>
        /// Gets or sets the TestSubtypeId property
        /// </summary>
        [DataMember]
        [DALColumn("test_subtype_id")]
        public int TestSubtypeId { get; set; }

        /// <summary>
        /// Gets or sets the Score property
        /// </summary>
        [DataMember]
        [DALColumn("score")]
        public int? Score { get; set; }

        /// <summary>
        /// Gets or sets the Percentile property
        /// </summary>
        [DALColumn("percentile")]
        [DataMember]
        public int? Percentile { get; set; }

        /// <summary>
        /// Gets or sets the Scale property
        /// </summary>
        [DALColumn("scale")]
        [DataMember]
        public int? Scale { get; set; }

        /// <summary>
        /// Gets or sets the Stanie property
        /// </summary>
        [DALColumn("stanie")]
        [DataMember]
        public int? Stanie { get; set; }
    }
}
