/*
 * A data carrier for one fee on a prospect's contract. Each property wraps a private field.
 * DataMember marks every property for serialization, and DALColumn pairs most of them with a
 * column name. Any behaviour beyond the properties comes from BaseObj.
 */
using System.Runtime.Serialization;

using quateBex;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;


namespace sellaRel.nAdmissions
{
    public class ProspectContractFees : BaseObj, IProspectContractFees
    {
        /// <summary>
        /// Nullable, so a fee row can carry no contract fee id at all.
        /// </summary>
        private int? _contractFeeId;
        private double _amount;
        private string _name;
        private int _feeId;
        private int _feeType;
        private bool _optional;
        private double? _optionalAmt;
        private bool? _selected;

        [DataMember]
        [DALColumn("contract_fee_id")]
        public int? ContractFeeId
        {
            get { return _contractFeeId; }
            set { _contractFeeId = value; }
        }

        /// <summary>
        /// Amount is the only property here with no DALColumn attribute, so it is serialized but
        /// not paired with a column name.
        /// </summary>
        [DataMember]
        public double Amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        [DataMember]
        [DALColumn("fee_desc")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [DataMember]
        [DALColumn("fee_id")]
        public int FeeId
        {
            get { return _feeId; }
            set { _feeId = value; }
        }

        [DataMember]
        [DALColumn("em_fee_type_id")]
        public int FeeType
        {
            get { return _feeType; }
            set { _feeType = value; }
        }

        [DataMember]
        [DALColumn("optional_ind")]
        public bool Optional
        {
            get { return _optional; }
            set { _optional = value; }
        }

        /// <summary>
        /// OptionalAmt and Selected are nullable, so unlike Optional they can hold no value rather
        /// than a zero or false default.
        /// </summary>
        [DataMember]
        [DALColumn("optional_amt")]
        public double? OptionalAmt
        {
            get { return _optionalAmt; }
            set { _optionalAmt = value; }
        }

        [DataMember]
        [DALColumn("fee_selected_ind")]
        public bool? Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }
    }
}
