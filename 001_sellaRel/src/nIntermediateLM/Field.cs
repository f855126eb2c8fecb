/*
 * One input of a criteria block: its id, block, dictionary entry, operator, value, label and type.
 */
namespace sellaRel.nIntermediateLM
{
    using quateBex;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.Resources;
    using System.Web;
    using System.Xml.Serialization;
    using Newtonsoft.Json;

    [DataContract]
    public class Field : BaseObj
    {
        #region Properties
        /// <summary>
        /// Nullable because criteria_field_id can be DBNull. GenerateCriteriaXML skips fields whose
        /// Id is null or whose Value is empty.
        /// </summary>
        [DALColumn("criteria_field_id")]
        [DataMember]
        public int? Id { get; set; }

        [DataMember]
        [DALColumn("criteria_block_id")]
        public int BlockId
        { get; set; }

        [DataMember]
        [DALColumn("dictionary_id")]
        public int DictionaryId
        { get; set; }

        /// <summary>
        /// Operator, Value, Label and FieldTypeId carry no DALColumn. CriteriaListGet sets them by
        /// hand from row columns.
        /// </summary>
        [DataMember]
        public string Operator { get;set;}

        [DataMember]
        public bool Selected
        { get; set; }

        [DataMember]
        public string Value
        { get; set; }

        [DataMember]
        public string Label
        { get; set; }

        [DataMember]
        public int FieldTypeId
        { get; set; }
        #endregion
    }
}
