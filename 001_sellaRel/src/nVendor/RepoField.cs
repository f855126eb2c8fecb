/*
 * Describes the filter fields an integration screen can search on, loads them for a vendor,
 * integration type and object type, and groups them in a collection keyed by field name. Each
 * field works out a default operator from its data type when none was loaded. It can also pass its
 * value through a caller-supplied whitelist delegate. The collection runs that cleanup over every
 * field that has a value. RepoFilterResults carries a pager and a bindable view together.
 */
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using sellaRel.nBlExceptions;

namespace sellaRel.nVendor
{
    public class RepoFilterField
    {
        public const String BetweenOp = "between";
        public const String LikeOp = "like";
        public const String EqualOp = "=";
        public const String InOp = "in";
        public delegate object WhitelistResult(object val);
        private int _sortOrder;
        private string _displayName;
        private object _value;
        private string _controlName;
        private string _controlAssembly;
        private string _operatorCode;
        private int _fieldId;
        private string _fieldName;
        private string _fieldAlias;
        private string _datatype;
        private WhitelistResult _whitelistDelegate;

        [DALColumn("sort_order")]
        public int SortOrder { get { return _sortOrder; } set { _sortOrder = value; } }

        [DALColumn("display_name")]
        public string DisplayName { get { return _displayName; } set { _displayName = value; } }

        [DALColumn("field_id")]
        public int FieldId { get { return _fieldId; } set { _fieldId = value; } }

        [DALColumn("field_name")]
        public string FieldName { get { return _fieldName; } set { _fieldName = value; } }

        [DALColumn("control_name")]
        public string ControlName { get { return _controlName; } set { _controlName = value; } }

        /// <summary>
        /// The first read with no operator set picks a default and stores it, so changing Datatype
        /// afterwards does not change the operator.
        /// </summary>
        [DALColumn("operator")]
        public string OperatorCode
        {
            get
            {
                if (_operatorCode == null)
                    SetDefaultOperatorCode();
                return _operatorCode;
            }
            set { _operatorCode = value; }
        }

        /// <summary>
        /// Datatype must be non-null here, or Contains throws NullReferenceException. The match is
        /// case-sensitive: "varchar" gives LikeOp, while "int" or "CHAR" gives EqualOp.
        /// </summary>
        private void SetDefaultOperatorCode()
        {
            if (Datatype.Contains("char"))
                _operatorCode = RepoFilterField.LikeOp.ToString();
            else
                _operatorCode = RepoFilterField.EqualOp.ToString();
        }

        [DALColumn("field_alias")]
        public string FieldAlias { get { return _fieldAlias; } set { _fieldAlias = value; } }

        [DALColumn("datatype")]
        public string Datatype { get { return _datatype; } set { _datatype = value; } }

        [DALColumn("value")]
        public Object Value { get { return _value; } set { _value = value; } }

        [DALColumn("assembly")]
        public string ControlAssembly { get { return _controlAssembly; } set { _controlAssembly = value; } }
        
        /// <summary>
        /// Defaults to true and has no DALColumn attribute.
        /// </summary>
        private Boolean _useOnSettings = true;
        public Boolean UseOnSettings { get { return _useOnSettings; } set { _useOnSettings = value; } }

        [DBNotExposed]
        public WhitelistResult WhitelistDelegate
        {
            get { return _whitelistDelegate; }
            set { _whitelistDelegate = value; }
        }

        /// <summary>
        /// Replaces Value with whatever the delegate returns. A field without a delegate throws
        /// cBLException with its FieldName in the message.
        /// </summary>
        public void WhitelistCleanup()
        {
            if (_whitelistDelegate == null)
                throw new cBLException("This field needs a WhitelistDelegate defined: " + this.FieldName);
            _value = _whitelistDelegate(_value);
        }

        public static RepoFilterFieldCollection IntgFilterFieldsGet(int schoolId, int loggedInUserId, cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType integrationType, cEnum.eType objectType)
        {
            IDataReader dr = ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId)).IntgFilterFieldsGet(vendorId, integrationType, objectType);

            // The reader's rows are mapped straight into a RepoFilterFieldCollection, so callers
            // can use the name indexer on the result.
            RepoFilterFieldCollection list = cCBO.FillList<RepoFilterFieldCollection, RepoFilterField>(dr, null, true);

            return list;
        }
    }

    public class RepoFilterFieldCollection : List<RepoFilterField>
    {
        /// <summary>
        /// Both get and set use a case-sensitive Equals and act on the first field whose name
        /// matches. An unknown name throws cBLException rather than returning null, and an item
        /// whose FieldName is null throws NullReferenceException during the scan.
        /// </summary>
        public RepoFilterField this[string fieldName]
        {
            get
            {
                foreach (RepoFilterField item in this)
                {
                    if (item.FieldName.Equals(fieldName))
                    {
                        return item;
                    }
                }
                throw new cBLException("Field does not exist: '" + fieldName + "'");
            }
            set
            {
                RepoFilterField rf = null;
                foreach (RepoFilterField item in this)
                {
                    if (item.FieldName.Equals(fieldName))
                    {
                        rf = item;
                        break;
                    }
                }
                if (rf != null)
                    this[IndexOf(rf)] = value;
                else
                    throw new cBLException("Field does not exist: '" + fieldName + "'");
            }
        }

        /// <summary>
        /// This overload takes a field name, so it sits alongside List&lt;T&gt;.Contains, which
        /// takes a RepoFilterField. It uses the same case-sensitive match as the indexer.
        /// </summary>
        public Boolean Contains(string fieldName)
        {
            foreach (RepoFilterField item in this)
            {
                if (item.FieldName.Equals(fieldName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Fields whose Value is null are skipped. Every field that does hold a value must have a
        /// WhitelistDelegate, or the loop stops at that field with cBLException.
        /// </summary>
        public void WhitelistFieldCleanup()
        {
            foreach (RepoFilterField rf in this)
            {
                if (rf.Value != null)
                    rf.WhitelistCleanup();
            }
        }
    }

    public class RepoFilterResults
    {
        public ResultPager Pager = null;
        public DataView BindableView = null;
    }
}
