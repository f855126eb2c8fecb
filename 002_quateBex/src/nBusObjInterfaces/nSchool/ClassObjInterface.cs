/*
 * Row shapes for school list queries. Each property names its result column through DALColumn and
 * is marked DataMember, so the same class serves as both the data-access mapping and the
 * serialized contract.
 */
namespace quateBex.nBusObjInterfaces.nSchool
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Under DataContract only members marked DataMember are serialized, which is why every
    /// property in these classes carries both attributes.
    /// </summary>
    [DataContract]
    public class SortListItem
    {
        [DataMember]
        [DALColumn("block_id")]
        public int BlockId { get; set; }

        [DALColumn("sort_order")]
        [DataMember]
        public int SortOrder { get; set; }
    }

    [DataContract]
    public class DepartmentsListItem
    {
        [DALColumn("department_id")]
        [DataMember]
        public int DepartmentId { get; set; }

        [DataMember]
        [DALColumn("rec_type")]
        public int RecType { get; set; }
    }

    [DataContract]
    public class BlocksListItem
    {
        [DataMember]
        [DALColumn("block_id")]
        public int BlockId { get; set; }
    }

    [DataContract]
    public class LevelsListItem
    {

        [DataMember]
        [DALColumn("level_num")]
        public int LevelNum { get; set; }

        [DALColumn("level_has_course")]
        [DataMember]
        public int LevelHasCourse { get; set; }
    }

    /// <summary>
    /// Unlike the other items, its property names match the column names exactly, and dscrp is the
    /// only string member in these classes.
    /// </summary>
    [DataContract]
    public class LevelsListItemLevofPlay
    {

        [DataMember]
        [DALColumn("id")]
        public int id { get; set; }

        [DataMember]
        [DALColumn("dscrp")]
        public string dscrp { get; set; }

    }

    [DataContract]
    public class LevelsListItemSport
    {
        [DataMember]
        [DALColumn("level_num")]
        public int LevelNum { get; set; }
    }


}
