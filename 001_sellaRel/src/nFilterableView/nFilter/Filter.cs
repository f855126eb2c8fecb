using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using sellaRel.nFilterableView;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nFilterableView;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nFilterableView.nFilter
{
    [DataContract]
    public class Filter : BaseObj, IFilterableViewListFilter
    {
        /// <summary>
        /// Id from saved (one-to-many) table relationship
        /// </summary>
        [DataMember]
        public int? Id { get; set; }

        /// <summary>
        /// Column associated with this filter
        /// </summary>
        [DataMember]
        public ViewColumn Column { get; set; }

        /// <summary>
        /// List of values to populate dropdowns for filtering
        /// </summary>
        [DataMember]
        public List<FilterValue> Values { get; set; }

        /// <summary>
        /// Category in the fitler pickup
        /// </summary>
        [DataMember]
        public String Category { get; set; }

        /// <summary>
        /// Type of filter
        /// </summary>
        [DataMember]
        public cEnum.FilterableViewFilterTypes FilterType { get; set; }

        /// <summary>
        /// User defined value id for this filter
        /// </summary>
        [DataMember, DALColumn("user_defined_id")]
        public int UserDefinedId { get; set; }

        /// <summary>
        /// Set to true if filter value wants to be used
        /// </summary>
        [DataMember, DALColumn("selected")]
        public bool Selected { get; set; }

        /// <summary>
        /// Selected option of the filter
        /// </summary>
        [DataMember, DALColumn("selected_option")]
        public int? SelectedOption { get; set; }

        /// <summary>
        /// Integer value if needed
        /// </summary>
        [DataMember, DALColumn("integer_value1")]
        public int? IntegerValue1 { get; set; }

        /// <summary>
        /// Second integer value
        /// This would be use for between filter types
        /// </summary>
        [DataMember, DALColumn("integer_value2")]
        public int? IntegerValue2 { get; set; }

        /// <summary>
        /// Date value
        /// Options for less or greater than would use this value
        /// </summary>
        [DataMember, DALColumn("date_value1")]
        public DateTime? DateValue1 { get; set; }

        /// <summary>
        /// Second date value
        /// This would be use for between filter dates
        /// </summary>
        [DataMember, DALColumn("date_value2")]
        public DateTime? DateValue2 { get; set; }

        /// <summary>
        /// Text value if needed
        /// </summary>
        [DataMember, DALColumn("text_value1")]
        public string TextValue1 { get; set; }

        /// <summary>
        /// Second text value in case filter type has more than one
        /// </summary>
        [DataMember, DALColumn("text_value2")]
        public string TextValue2 { get; set; }

        /// <summary>
        /// Currency value
        /// Options for greater or less than specified amount filter
        /// </summary>
        [DataMember, DALColumn("currency_value1")]
        public decimal? CurrencyValue1 { get; set; }

        /// <summary>
        /// Second currency value
        /// This would be use for between filter amounts
        /// </summary>
        [DataMember, DALColumn("currency_value2")]
        public decimal? CurrencyValue2 { get; set; }

        private string _selectedValues;

        /// <summary>
        /// List of selected values if type is multi value
        /// </summary>
        [DataMember]
        public List<string> SelectedValues
        {
            get
            {
                List<string> list = null;
                if (!string.IsNullOrEmpty(_selectedValues))
                {
                    list = new List<string>();
                    foreach (string s in _selectedValues.Split(','))
                    {
                        list.Add(s);
                    }
                }

                return list;
            }
            set
            {
                if (value != null)
                {
                    _selectedValues = string.Join(",", value);
                }
            }
        }

        /// <summary>
        /// Used to send to database for multi-select values
        /// </summary>
        [DataMember, DALColumn("selected_values_list")]
        public string SelectedValuesList
        {
            get
            {
                return _selectedValues;
            }
            set
            {
                _selectedValues = StringUtility.ScrubText(value);
            }
        }

        /// <summary>
        /// Summary of filter, ex: Grade Level: 09, 10, 11
        /// This is shown in the list control so user knows what filter is applied 
        /// </summary>
        [DataMember]
        public string SummaryText { get; set; }

        /// <summary>
        /// String name of class to be instantiated
        /// </summary>
        [DataMember]
        public string FilterClass { get; set; }

        /// <summary>
        /// Displayable name in the filter pickup list
        /// </summary>
        [DataMember]
        public string FilterLabel { get; set; }

        /// <summary>
        /// Database column or (case statement) to filter on
        /// </summary>
        [DataMember]
        public string FilterOn { get; set; }

        /// <summary>
        /// Needed so we know it classes uses viewerId
        /// </summary>
        [DataMember]
        public bool UseViewerId { get; set; }

        /// <summary>
        /// Field to tell if the filter get shown or not
        /// </summary>
        [DataMember]
        public bool FilterAlwaysSelected { get; set; }

        /// <summary>
        /// Id of a corresponding filter this is a toggle for
        /// </summary>
        [DataMember]
        public int ToggleFilterId { get; set; }

        /// <summary>
        /// Sets wether the filter row gets show or not
        /// </summary>
        [DataMember]
        public bool? Hidden { get; set; }

        public Filter()
        {
            PopulateValues(); //Set default values for filter
        }

        public Filter(int schoolId, int loggedInUserId)
        {
            PopulateValues(schoolId, loggedInUserId, null); //Set default values for filter
        }

        public Filter(int schoolId, int loggedInUserId, Dictionary<String, String> filterContext)
        {
            PopulateValues(schoolId, loggedInUserId, filterContext);
        }

        /// <summary>
        /// Method to get or populate Values object for filter
        /// Empty by default - defined in child classes if needed
        /// </summary>
        public virtual void PopulateValues()
        {
            Values = new List<FilterValue>();
        }

        public virtual void PopulateValues(int schoolId, int loggedInUserId, Dictionary<String, String> filterContext)
        {
            Values = new List<FilterValue>();
        }

        /// <summary>
        /// Get filter query based filter criteria defined on the client
        /// </summary>
        public virtual string GetFilterQuery(List<SqlParameter> parameters, int schoolId, int viewerId)
        {
            return string.Empty;
        }

        /// <summary>
        /// Get's the field to filter on
        /// </summary>
        protected string GetFilterColumn()
        {
            string value;
            if (String.IsNullOrEmpty(FilterOn))
            {
                value = Column.DatabaseColumn;
            }
            else
            {
                value = FilterOn;
            }

            return value;
        }

        /// <summary>
        /// Copies filter values from saved records
        /// </summary>
        internal void CopyFilter(Filter copy)
        {
            if (copy != null)
            {
                Selected = copy.Selected;
                SelectedOption = copy.SelectedOption;
                IntegerValue1 = copy.IntegerValue1;
                IntegerValue2 = copy.IntegerValue2;
                DateValue1 = copy.DateValue1;
                DateValue2 = copy.DateValue2;
                TextValue1 = copy.TextValue1;
                TextValue2 = copy.TextValue2;
                CurrencyValue1 = copy.CurrencyValue1;
                CurrencyValue2 = copy.CurrencyValue2;
                SelectedValuesList = copy.SelectedValuesList;
                if (!string.IsNullOrEmpty(SelectedValuesList))
                {
                    foreach (string s in SelectedValues)
                    {
                        FilterValue fv = Values.Find(v => v.Key.ToString() == s);
                        if (fv != null)
                        {
                            fv.Selected = true;
                        }
                    }
                }
            }
        }
    }
}
