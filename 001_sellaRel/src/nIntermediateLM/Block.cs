/*
 * Holds one search criteria block: its category, its type, a stored procedure name and its fields.
 * CriteriaLibrary.CriteriaListGet builds these blocks from database rows, and CriteriaFieldData
 * turns the selected ones into criteria XML.
 */
namespace sellaRel.nIntermediateLM
{
    using quateBex;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.Resources;
    using System.Web;
    using System.Xml.Serialization;
    using Newtonsoft.Json;

    [KnownType(typeof(Field))]
    [DataContract]
    public class Block : BaseObj, quateBex.nBusObjInterfaces.nIntermediateLM.IBlock
    {
        #region Properties
        [DataMember]
        [DALColumn("criteria_category_id")]
        public int CategoryId { get; set; }

        [DataMember]
        [DALColumn("category_name")]
        public string CategoryName { get; set; }

        [DataMember]
        [DALColumn("criteria_block_id")]
        public int Id { get; set; }

        [DataMember]
        [DALColumn("block_name")]
        public string Name { get; set; }

        [DataMember]
        [DALColumn("block_type_id")]
        public int BlockTypeId
        { get; set; }

        [DataMember]
        [DALColumn("sp_name")]
        public string SPName
        { get; set; }

        /// <summary>
        /// Only selected blocks contribute to the criteria XML. CriteriaListGet sets this flag when
        /// any row of the block is flagged as selected.
        /// </summary>
        [DataMember]
        [DALColumn("block_is_selected")]
        public bool Selected
        { get; set; }

        /// <summary>
        /// Filled by CriteriaListGet from the same rows as the block. It may arrive null from
        /// serialized input, and GenerateCriteriaXML checks for that.
        /// </summary>
        [DataMember]
        [DALSubInfo(typeof(Field))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.None)]
        public List<Field> Field { get; set; }
        #endregion
    }
}
