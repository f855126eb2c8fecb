/*
 * Carries one criteria field as plain data: Id, BlockId and DictionaryId are tied to the
 * criteria_field_id, criteria_block_id and dictionary_id columns through DALColumn. Operator,
 * Selected, Value, Label and FieldTypeId are data members only and have no column mapping. Every
 * setter just stores the value and does not call MakeDirty.
 */
using quateBex;
using System.Runtime.Serialization;

namespace sellaRel.nIntermediateLM
{
    public class Field : BaseObj
    {
        /// <summary>
        /// Nullable, so it reads null until it is assigned, whereas BlockId and DictionaryId
        /// default to 0.
        /// </summary>
        private int? _id;
        [DataMember]
        [DALColumn("criteria_field_id", typeof(int))]
        public int? Id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        private int _blockId;
        [DataMember]
        [DALColumn("criteria_block_id", typeof(int))]
        public int BlockId
        {
            get { return this._blockId; }
            set { this._blockId = value; }
        }

        private int _dictionaryId;
        [DataMember]
        [DALColumn("dictionary_id", typeof(int))]
        public int DictionaryId
        {
            get { return this._dictionaryId; }
            set { this._dictionaryId = value; }
        }

        /// <summary>
        /// Operator, Value and Label have no column mapping, so they stay null until code or
        /// deserialization sets them.
        /// </summary>
        private string _operator;
        [DataMember]
        public string Operator
        {
            get { return this._operator; }
            set { this._operator = value; }
        }

        private bool _selected;
        [DataMember]
        public bool Selected
        {
            get { return this._selected; }
            set { this._selected = value; }
        }

        private string _value;
        [DataMember]
        public string Value
        {
            get { return this._value; }
            set { this._value = value; }
        }
        private string _label;
        [DataMember]
        public string Label
        {
            get { return this._label; }
            set { this._label = value; }
        }

        private int _fieldTypeId;
        [DataMember]
        public int FieldTypeId
        {
            get { return this._fieldTypeId; }
            set { this._fieldTypeId = value; }
        }
    }
}
