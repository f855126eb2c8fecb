namespace quateBex.nBusObjInterfaces.nSchool
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Class LevelsListItemSport
    /// </summary>
    [DataContract]
    public class LevelsListItemSport
    {
        /// <summary>
        /// Gets or sets the level number.
        /// </summary>
        /// <value>The level number.</value>
        [DALColumn("level_num")]
        [DataMember]

        public int LevelNum { get; set; }
    }
}
