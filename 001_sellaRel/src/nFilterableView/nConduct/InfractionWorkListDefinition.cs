/*
 * Defines the conduct worklist of student infractions. It names the table-valued function that
 * supplies the rows and its parameters, the columns the grid can show, and the two filters that
 * open by default (date range and infraction type). BuildFilterList reads Columns to attach
 * filters to columns by display name, so BuildColumnList must run first; with Columns still null
 * the FirstOrDefault lookup throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using clEnum;
using sellaRel.nFilterableView.nFilter;

namespace sellaRel.nFilterableView.nConduct
{
    /// <summary>
    /// Definition for the Infraction Worklist view
    /// </summary>
    public class InfractionWorkListDefinition : FilterableView
    {
        /// <summary>
        /// Leaves every view property at the base class defaults until the Set and Build methods
        /// fill them in.
        /// </summary>
        public InfractionWorkListDefinition() { }

        /// <summary>
        /// The school and user ids go to the base view; BuildFilterList receives the same two ids
        /// again as arguments to build the infraction-type filter.
        /// </summary>
        public InfractionWorkListDefinition(int schoolId, int loggedInUserId) : base(schoolId, loggedInUserId) { }

        /// <summary>
        /// Populate the intial properties
        /// </summary>
        public override void SetInitialViewProperties()
        {
            // The name is used as given, and UseTableValueFunction below marks it as a
            // table-valued function rather than a table or view.
            DatabaseObject = "si_fn_worklist_infraction_get";
            // The default sort is given as a property name, matching the PropertyName of the
            // Infraction Date column rather than its database column occurred_on_datetime.
            SortColumn = "InfractionDate";
            UseTableValueFunction = true;
            // The function is called with a school, a viewer and a start and end date, so every
            // result set is limited to one school and viewer and bounded by a date range. These
            // names must match the function's parameter names.
            TableValueFunctionQueryParams = new List<string>() { "@school_id", "@viewer_id", "@start_date", "@end_date" };
        }

        /// <summary>
        /// Define the infraction columns
        /// </summary>  
        public override void BuildColumnList()
        {
            // Each column maps a DatabaseColumn in the function's result to a PropertyName on the
            // row. Student User Id, Author User Id and the reported infraction id are Required but
            // have CanDisplay false, so they are part of the column set without being shown. Grade
            // Level also reads grade_level_sort and sorts on GradeLevelSort instead of its own
            // text. Consequence and Points are the only columns with Required false. DisplayName
            // doubles as the lookup key in BuildFilterList, so renaming a column unlinks any
            // filter that looks it up.
            Columns = new List<ViewColumn>
            {
                new ViewColumn
                {
                    // BuildFilterList finds this column by the exact text "Infraction Date" to
                    // attach the date filter; the value is shown in short date form.
                    DisplayName = "Infraction Date",
                    DatabaseColumn = "occurred_on_datetime",
                    DataType = DbType.DateTime,
                    Selected = true,
                    Required = true,
                    CanDisplay = true,
                    PropertyName = "InfractionDate",
                    Width = 100,
                    DisplayFormat = ViewColumn.DisplayFormats.ShortDate,
                    Description = "The date the infraction occurred"
                },
                new ViewColumn
                {
                    DisplayName = "Infraction Type",
                    DatabaseColumn = "infraction_type",
                    DataType = DbType.String,
                    Selected = true,
                    Required = true,
                    CanDisplay = true,
                    PropertyName = "InfractionType",
                    Width = 200,
                    Description = "What infraction the student committed"
                },
                new ViewColumn
                {
                    DisplayName = "Status",
                    DatabaseColumn = "status_description",
                    DataType = DbType.String,
                    Selected = true,
                    Required = true,
                    CanDisplay = true,
                    PropertyName = "Status",
                    Width = 200,
                    Description = "The current status for the infraction"
                },
                new ViewColumn
                {
                    DisplayName = "Student User Id",
                    DatabaseColumn = "student_user_id",
                    DataType = DbType.Int32,
                    Required = true,
                    CanDisplay = false,
                    PropertyName = "StudentUserId",
                },
                new ViewColumn
                {
                    DisplayName = "Student Name",
                    DatabaseColumn = "student_name",
                    DataType = DbType.String,
                    Selected = true,
                    Required = true,
                    CanDisplay = true,
                    PropertyName = "StudentName",
                    Width = 250,
                    DisplayLink = true,
                    SortColumn = "StudentName",
                    Description = "Who committed the infraction"
                },
                 new ViewColumn
                {
                    DisplayName = "Author User Id",
                    DatabaseColumn = "author_user_id",
                    DataType = DbType.Int32,
                    Required = true,
                    CanDisplay = false,
                    PropertyName = "AuthorUserId",
                },
                 new ViewColumn
                {
                    DisplayName = "Author Name",
                    DatabaseColumn = "author_name",
                    DataType = DbType.String,
                    Selected = true,
                    Required = true,
                    CanDisplay = true,
                    PropertyName = "AuthorName",
                    Width = 172,
                    DisplayLink = true,
                    SortColumn = "AuthorName",
                    Description = "Who reported the infraction"
                },
                new ViewColumn
                {
                    DisplayName = "Grade Level",
                    DatabaseColumn = "grade_level",
                    DataType = DbType.String,
                    Selected = true,
                    Required = true,
                    CanDisplay = true,
                    PropertyName = "GradeLevel",
                    Width = 75,
                    AdditionalDatabaseColumn = "grade_level_sort",     
                    SortColumn = "GradeLevelSort",
                    Description = "The student's grade level"
                },     
                new ViewColumn
                {
                    DisplayName = "Consequence",
                    DatabaseColumn = "consequence",
                    DataType = DbType.String,
                    Selected = true,
                    Required = false,
                    CanDisplay = true,                    
                    PropertyName = "Consequence",
                    Width = 200,
                    Description = "The consequence(s) assigned for committing the infraction"
                },           
                new ViewColumn
                {
                    DisplayName = "Points",
                    DatabaseColumn = "points",
                    DataType = DbType.String,
                    Selected = true,
                    Required = false,
                    CanDisplay = true,                    
                    PropertyName = "Points",
                    Width = 75,
                    Description = "The number of points assigned for committing the infraction"
                },     
                new ViewColumn
                {
                    DisplayName = "Review Infraction",
                    DatabaseColumn = "reported_infraction_id",
                    DataType = DbType.Int32,
                    Selected = true,
                    Required = true,
                    CanDisplay = false,
                    PropertyName = "ReviewInfraction",
                    Width = 75,
                    DisplayLink = true,
                    SortColumn = "StudentName",                    
                    Description = "Review Infraction"
                }                
            };
        }


        /// <summary>
        /// Define the infraction filters
        /// </summary>
        public override void BuildFilterList(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            // Both filters start Selected. The date filter is also FilterAlwaysSelected and
            // defaults to the DefaultInfractionRange option; the type filter is built from the
            // school and user ids, so its choices can differ per school and user. UserDefinedId 1
            // and 2 give the two filters distinct numbers within this view.
            Filters = new List<Filter>()
            {
                new nFilter.nConduct.InfractionDateFilter { 
                    // Both filters share the "Infraction" category. FilterOn names the database
                    // field each one restricts: occurred_on_datetime, the same field the
                    // Infraction Date column reads, and infraction_id for the type filter.
                    Category = "Infraction", 
                    FilterLabel = "Infraction Date",
                    Column = Columns.FirstOrDefault( c => c.DisplayName == "Infraction Date"),
                    FilterOn = "occurred_on_datetime", 
                    Selected = true, 
                    FilterAlwaysSelected = true, 
                    SelectedOption = (int)cEnum.DateDDLOptions.DefaultInfractionRange,                                
                    UserDefinedId = 1
                },
                new nFilter.nConduct.InfractionTypeFilter(schoolId, loggedInUserId)
                {
                    Category = "Infraction", 
                    FilterLabel = "Infraction Type",
                    Column = Columns.FirstOrDefault( c => c.DisplayName == "Infraction Type"),
                    FilterOn = "infraction_id",                         
                    Selected = true,                    
                    UserDefinedId = 2
                },                           
            };

        }

             
    }
}
