/*
 * Defines the filter fields a vendor integration offers for an object type and cleans their values
 * before use. IntgFilterFieldsGet loads the definitions for a school, vendor, integration type and
 * object type into a RepoFilterFieldCollection. Callers then look fields up by name, set their
 * values, and call WhitelistFieldCleanup so each field holding a value passes through its own
 * WhitelistDelegate. When the database supplies no operator, OperatorCode works one out from
 * Datatype on first read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quateBex;
using clEnum;
using clEnum.cEnum;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;

namespace sellaRel.nVendor
{
    public class RepoFilterField
    {
        /// <summary>
        /// Takes a field's current value and returns the value to store in its place.
        /// </summary>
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
        /// <summary>
        /// Starts as true. Unlike the other data properties, it carries no DALColumn attribute.
        /// </summary>
        private bool _useOnSettings = true;
        private WhitelistResult _whitelistDelegate;

        /// <summary>
        /// The operator codes. LikeOp and EqualOp are the only two that SetDefaultOperatorCode can
        /// pick.
        /// </summary>
        public const string BetweenOp = "between";
        public const string LikeOp = "like";
        public const string EqualOp = "=";
        public const string InOp = "in";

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
        [DALColumn("operator")]
        public string OperatorCode { get { if (_operatorCode == null) SetDefaultOperatorCode(); return _operatorCode; } set { _operatorCode = value; } }
        /// <summary>
        /// A Datatype containing "char", such as "varchar" or "nchar", gets "like"; others, such as
        /// "int" or "datetime", get "=". The match is case-sensitive, so "CHAR" gets "=". Datatype
        /// must be non-null when this runs.
        /// </summary>
        private void SetDefaultOperatorCode()
        {
            if (this.Datatype.Contains("char"))
                _operatorCode = RepoFilterField.LikeOp;
            else
                _operatorCode = RepoFilterField.EqualOp;
        }
        [DALColumn("field_alias")]
        public string FieldAlias { get { return _fieldAlias; } set { _fieldAlias = value; } }
        [DALColumn("datatype")]
        public string Datatype { get { return _datatype; } set { _datatype = value; } }
        [DALColumn("value")]
        public object Value { get { return _value; } set { _value = value; } }
        [DALColumn("assembly")]
        public string ControlAssembly { get { return _controlAssembly; } set { _controlAssembly = value; } }
        public bool UseOnSettings { get { return _useOnSettings; } set { _useOnSettings = value; } }

        [DBNotExposed]
        public WhitelistResult WhitelistDelegate
        {
            get { return _whitelistDelegate; }
            set { _whitelistDelegate = value; }
        }

        /// <summary>
        /// Throws cBLException naming the field when no delegate is set, leaving Value unchanged.
        /// Otherwise Value is replaced by whatever the delegate returns, which may be null.
        /// </summary>
        public void WhitelistCleanup()
        {
            if( _whitelistDelegate == null )
                throw new cBLException("This field needs a WhitelistDelegate defined: " + this.FieldName);

            _value = _whitelistDelegate(_value);
        }


        /// <summary>
        /// Logs a Select business action before querying, then returns the collection FillList
        /// builds from the provider's reader.
        /// </summary>
        public static RepoFilterFieldCollection IntgFilterFieldsGet(int schoolId, int loggedInUserId, IntgVendor vendorId, IntgIntegrationType integrationType, eType objectType)
        {
            //Log Business Action
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "RepoFilterField.IntgFilterFieldsGet", ActionType.Select);

            IDataReader sqlResults = DbProviderFactory.GetDbProvider(schoolId).IntgFilterFieldsGet(vendorId, integrationType, objectType);
            RepoFilterFieldCollection results = sellaRel.cCBO.FillList<RepoFilterFieldCollection, RepoFilterField>(sqlResults, null, true);

            return results;
        }



    }

    public class RepoFilterFieldCollection : List<RepoFilterField>
    {
        /// <summary>
        /// Finds a field by linear scan, comparing FieldName with case-sensitive ordinal equality.
        /// When names repeat, the first match wins.
        /// </summary>
        public RepoFilterField this[string fieldName]
        {
            get
            {
                foreach (RepoFilterField filter in this)
                    if (filter.FieldName.Equals(fieldName))
                        return filter;

                throw new cBLException("Field does not exist: '" + fieldName + "'");
            }

            // Replaces the element at the first matching field's position. It cannot add a field,
            // so an unknown name throws just as the getter does.
            set
            {
                RepoFilterField filter = null;
                foreach (RepoFilterField f in this)
                {
                    if (f.FieldName.Equals(fieldName))
                    {
                        filter = f;
                        break;
                    }
                }

                if (filter != null)
                    base[IndexOf(filter)] = value;
                else
                    throw new cBLException("Field does not exist: '" + fieldName + "'");
            }
        }

        /// <summary>
        /// Looks a field up by name with the same matching as the indexer, but returns false
        /// instead of throwing.
        /// </summary>
        public bool Contains(string fieldName)
        {
            foreach (RepoFilterField filter in this)
                if (filter.FieldName.Equals(fieldName))
                    return true;

            return false;
        }

        /// <summary>
        /// Skips fields whose Value is null, so only fields holding a value need a
        /// WhitelistDelegate. If such a field has none, the loop stops with cBLException, and
        /// fields earlier in the list stay cleaned.
        /// </summary>
        public void WhitelistFieldCleanup()
        {
            foreach (RepoFilterField f in this)
                if (f.Value != null)
                    f.WhitelistCleanup();
        }
    }
}
