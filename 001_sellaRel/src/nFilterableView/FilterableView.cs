using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using sellaRel.nFilterableView.nFilter;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nFilterableView
{
    [DataContract]
    public abstract class FilterableView
    {
        /// <summary>
        /// Database object (view or table name, or stored procedure name for table value functions) to get list of objects
        /// </summary>
        public string DatabaseObject { get; set; }

        /// <summary>
        /// If true, set up the class to use DatabaseObject as a table-value function
        /// </summary>
        public bool UseTableValueFunction { get; set; }

        /// <summary>
        /// If using a table value function, pass any additional parameters in this list
        /// </summary>
        public List<string> TableValueFunctionQueryParams { get; set; }

        /// <summary>
        /// If using a saved filterable view list, this is the Id value for that list
        /// </summary>
        public int SavedListId { get; set; }
        public int SchoolId { get; set; }
        public int LoggedInUserId { get; set; }

        /// <summary>
        /// List of columns sent to the client
        /// </summary>
        [DataMember]
        public List<ViewColumn> Columns { get; set; }

        /// <summary>
        /// List of allowed actions
        /// </summary>
        [DataMember]
        public List<ViewAction> Actions { get; set; }

        /// <summary>
        /// Sort column sent from client
        /// </summary>
        [DataMember]
        public String SortColumn { get; set; }

        /// <summary>
        /// Set to true if sorting in DESC order
        /// </summary>
        [DataMember]
        public bool SortDesc { get; set; }

        /// <summary>
        /// Number of records returned per page
        /// </summary>
        [DataMember]
        public int PageSize { get; set; }

        /// <summary>
        /// Current page returned on client
        /// Paging is done on the server
        /// </summary>
        [DataMember]
        public int CurrentPage { get; set; }

        /// <summary>
        /// Total number of rows returned from DB
        /// </summary>
        [DataMember]
        public int TotalCount { get; set; }

        /// <summary>
        /// Set to true to force search and page to happen on the client
        /// This is needed if there is grouping and counts that need to be shown in total
        /// </summary>
        [DataMember]
        public bool PageOnClient { get; set; }

        /// <summary>
        /// Set to search text in column definition
        /// </summary>
        [DataMember]
        public String SearchText { get; set; }

        /// <summary>
        /// Contains the filter criteria defined for the view
        /// </summary>
        [DataMember]
        public List<Filter> Filters { get; set; }

        public FilterableView()
            : this(0, 0)
        { }

        public FilterableView(int schoolId, int loggedInUserId)
            : this(schoolId, loggedInUserId, null) { }

        public FilterableView(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            SchoolId = schoolId;
            LoggedInUserId = loggedInUserId;

            CurrentPage = 1;
            PageSize = 20;

            SetInitialViewProperties();
            BuildColumnList();
            Columns = Columns.OrderBy(c => c.ColumnOrder).ToList();

            BuildFilterList(schoolId, loggedInUserId, filterContext);
            setFilterClass();
        }

        /// <summary>
        /// Abstract method to build column list
        /// </summary>
        public abstract void BuildColumnList();

        /// <summary>
        /// Abstract method to build filter list
        /// </summary>
        public abstract void BuildFilterList(int schoolId, int loggedInUserId, Dictionary<String, String> filterContext);

        /// <summary>
        /// Set initial properties of the class
        /// </summary>
        public abstract void SetInitialViewProperties();

        /// <summary>
        /// Get results from view to return to list control
        /// </summary>
        public virtual ViewResult GetListResult<T>(int schoolId, int viewerId, int? userId = null)
        {
            var listResult = new ViewResult();

            StringBuilder query = new StringBuilder("Select ");
            GetQueryColumnList(query);
            query.Append(" from ");
            if (!DatabaseObject.StartsWith("DBO.", StringComparison.OrdinalIgnoreCase))
            {
                query.Append("dbo.");
            }
            query.Append(DatabaseObject);

            if (UseTableValueFunction)
            {
                if (TableValueFunctionQueryParams != null)
                {
                    query.AppendFormat("({0})", string.Join(", ", TableValueFunctionQueryParams));
                }
                else
                {
                    query.Append("(@school_id, @viewer_id)");
                }
            }
            else
            {
                query.Append(" with (nolock) where school_id = @school_id");
                if (userId.HasValue)
                {
                    query.Append(" and user_id = @user_id");
                }
            }

            List<SqlParameter> parameters = new List<SqlParameter>();
            AddFilterQueries(query, parameters, listResult, schoolId, viewerId);

            List<T> rows = null;
            if (UseTableValueFunction)
            {
                rows = cCBO.FillList<T>(((IDbDataProviderForFilterableViews)DbProviderFactory.GetDbProvider(schoolId)).GetFilterableViewResults(query.ToString(), userId, viewerId, parameters));
            }
            else
            {
                rows = cCBO.FillList<T>(((IDbDataProviderForFilterableViews)DbProviderFactory.GetDbProvider(schoolId)).GetFilterableViewResults(query.ToString(), userId, parameters));
            }

            listResult.TotalCount = rows.Count;
            listResult.TotalPages = (int)Math.Ceiling((decimal)rows.Count / PageSize);
            if (listResult.TotalCount <= PageSize)
            {
                listResult.AllRowsReturned = true;
            }

            listResult.Results = rows;
            return listResult;
        }

        /// <summary>
        /// Adds filter query to base query using filters
        /// </summary>
        public virtual void AddFilterQueries(StringBuilder query, List<SqlParameter> parameters, ViewResult listResult, int schoolId, int viewerId)
        {
            listResult.FilterSummaries = new List<string>();
            if (Filters != null)
            {
                List<Filter>
                    hideFilters = (from f in Filters
                                   where f.FilterType == cEnum.FilterableViewFilterTypes.Toggle && f.ToggleFilterId > 0 && (f.SelectedOption == null || (int)f.SelectedOption != 3)
                                   select f).ToList();

                foreach (Filter filter in Filters)
                {
                    if (filter.Selected)
                    {
                        String filterQuery = string.Empty;

                        Filter newFilter = null;
                        Type filterType = GetFilterType(filter.FilterClass);
                        if (filter.UseViewerId)
                        {
                            newFilter = (Filter)Activator.CreateInstance(filterType, filter, schoolId, viewerId);
                        }
                        else
                        {
                            newFilter = (Filter)Activator.CreateInstance(filterType, filter);
                        }

                        if (hideFilters.Where(f => f.ToggleFilterId == filter.UserDefinedId).ToList().Count > 0)
                        {
                            newFilter.Hidden = true;
                        }

                        filterQuery = newFilter.GetFilterQuery(parameters, schoolId, viewerId);
                        if (!string.IsNullOrEmpty(filterQuery))
                        {
                            if (query.ToString().Contains("where"))
                            {
                                query.Append(" and ");
                            }
                            else
                            {
                                query.Append(" where ");
                            }

                            query.Append(filterQuery);
                        }

                        if (!string.IsNullOrEmpty(newFilter.SummaryText))
                        {
                            listResult.FilterSummaries.Add(newFilter.SummaryText);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the list of columns to be returned in the query
        /// </summary>
        public virtual void GetQueryColumnList(StringBuilder query)
        {
            List<ViewColumn> columnList = new List<ViewColumn>();
            columnList.AddRange(Columns.Where(c => c.Selected || c.Required));
            foreach (ViewColumn column in columnList)
            {
                if (!string.IsNullOrEmpty(column.DatabaseColumn))
                {
                    AppendBracketedColumn(query, column.DatabaseColumn);
                    if (!string.IsNullOrEmpty(column.AdditionalDatabaseColumn))
                    {
                        AppendBracketedColumn(query, column.AdditionalDatabaseColumn);
                    }
                    if (!string.IsNullOrEmpty(column.AdditionalDatabaseColumn2))
                    {
                        AppendBracketedColumn(query, column.AdditionalDatabaseColumn2);
                    }
                }
            }
            query.Remove((query.Length - 2), 1);
        }

        /// <summary>
        /// Appends a column name as a bracket-delimited identifier followed by a separator
        /// </summary>
        private static void AppendBracketedColumn(StringBuilder query, string columnName)
        {
            query.Append("[");
            query.Append(columnName.Replace("]", "]]"));
            query.Append("], ");
        }

        /// <summary>
        /// Resolves the filter class name to a type derived from Filter
        /// </summary>
        private static Type GetFilterType(string filterClass)
        {
            Type filterType = string.IsNullOrEmpty(filterClass) ? null : Type.GetType(filterClass);
            if (filterType == null || !typeof(Filter).IsAssignableFrom(filterType))
            {
                throw new ArgumentException("Unknown filter class: " + filterClass);
            }

            return filterType;
        }

        /// <summary>
        /// Process results by ordering and paging
        /// </summary>
        public virtual List<T> ProcessResults<T>(List<T> resultList, ViewResult resultReturn)
        {
            resultList = OrderResults<T>(resultList);
            if (!PageOnClient && !resultReturn.AllRowsReturned && !string.IsNullOrEmpty(SearchText))
            {
                resultList = SearchResults<T>(resultList);
                resultReturn.TotalCount = resultList.Count;
                resultReturn.TotalPages = (int)Math.Ceiling((decimal)resultList.Count / PageSize);
            }

            if (PageSize < resultList.Count && !PageOnClient)
            {
                Int32 index = 0;
                Int32 count = PageSize;

                if (CurrentPage > 1)
                {
                    index = (CurrentPage - 1) * PageSize;
                }

                if (index >= resultList.Count)
                {
                    index = ((resultList.Count - 1) / PageSize) * PageSize;
                }

                //don't allow index/count to exceed current range
                if (index + count > resultList.Count - 1)
                {
                    count = resultList.Count - index;
                }

                resultList = resultList.GetRange(index, count);
            }

            return resultList;
        }

        /// <summary>
        /// Order results before returning
        /// </summary>
        public virtual List<T> OrderResults<T>(List<T> results)
        {
            var propInfo = typeof(T).GetProperty(SortColumn);

            if (SortDesc)
            {
                results = results.OrderByDescending(x => propInfo.GetValue(x, null)).ToList();
            }
            else
            {
                results = results.OrderBy(x => propInfo.GetValue(x, null)).ToList();
            }

            return results;
        }

        /// <summary>
        /// Search results using search text and the columns
        /// </summary>
        public virtual List<T> SearchResults<T>(List<T> results)
        {
            return results.Where(x => FindText(x, this)).ToList<T>();
        }

        /// <summary>
        /// Returns true if search text is found in any column
        /// </summary>
        private static bool FindText<T>(T row, FilterableView defintion)
        {
            PropertyInfo prop;
            bool foundText = false;
            String value;
            DateTime dateVal;

            foreach (ViewColumn column in defintion.Columns)
            {
                if (column.Selected)
                {
                    value = String.Empty;
                    prop = typeof(T).GetProperty(column.PropertyName);
                    if (prop != null && prop.GetValue(row, null) != null)
                    {
                        if (column.DataType == DbType.DateTime)
                        {
                            dateVal = (System.DateTime)prop.GetValue(row, null);
                            value = dateVal.ToShortDateString();
                        }
                        else
                        {
                            value = prop.GetValue(row, null).ToString();
                            if (!string.IsNullOrEmpty(value))
                            {
                                value = Regex.Replace(value, "<.*?>", " ", RegexOptions.Multiline);
                            }
                        }
                    }

                    if (!String.IsNullOrEmpty(value) && value.IndexOf(defintion.SearchText, StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        foundText = true;
                        break;
                    }
                }
            }

            return foundText;
        }

        private void setFilterClass()
        {
            foreach (Filter filter in Filters)
            {
                filter.FilterClass = filter.GetType().ToString();
            }
        }

        /// <summary>
        /// Copy the properties of the saved filterable view list
        /// </summary>
        public void CopyFromList(FilterableViewList list)
        {
            Columns.ForEach(c =>
                {
                    c.CopyColumn(list.Columns.Find(l => l.PropertyName == c.PropertyName));
                });

            Filters.ForEach(f =>
                {
                    f.CopyFilter(list.Filters.Find(l => l.UserDefinedId == f.UserDefinedId));
                });
        }
    }
}
