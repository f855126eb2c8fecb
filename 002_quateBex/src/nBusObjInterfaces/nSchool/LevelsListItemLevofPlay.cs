namespace quateBex.nBusObjInterfaces.nSchool
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Class LevelsListItemLevofPlay
    /// </summary>

    [DataContract]
    public class LevelsListItemLevofPlay
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [DALColumn("id")]
        [DataMember]

        public int id { get; set; }
        /// <summary>
        /// Gets or sets the dscrp.
        /// </summary>
        /// <value>The dscrp.</value>


        [DALColumn("dscrp")]
        [DataMember]

        public string dscrp { get; set; }
    }
}
