/*
 * Defines the grid views for reviewing reported infractions, one view per review status.
 * InfractionReviewDefinition holds what every status shares: a default sort on the infraction
 * date, a query through a table-valued function that takes the school, the viewer and a start/end
 * date range, the column list and two filters. Each status subclass only names its own database
 * function in SetInitialViewProperties and then runs the shared setup through base.
 * BuildFilterList looks up columns that BuildColumnList creates, so the column list has to exist
 * before the filters are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using sellaRel;
using System.Data.SqlClient;
using quateBex;
using sellaRel.nFilterableView.nFilter.nConduct;
using sellaRel.nFilterableView.nFilter;

namespace sellaRel.nFilterableView.nConduct
{
    /// <summary>
    /// Shared base for the status views. It sets no DatabaseObject of its own, so the function that
    /// returns the rows comes from whichever subclass is instantiated.
    /// </summary>
    public class InfractionReviewDefinition : FilterableView
    {
        public InfractionReviewDefinition()
        { }

        /// <summary>
        /// Passes the school and the logged-in user to FilterableView. Nothing view-specific
        /// happens here; the overridden Set and Build methods shape the view.
        /// </summary>
        public InfractionReviewDefinition(int schoolId, int loggedInUserId)
            : base(schoolId, loggedInUserId)
        {

        }
        /// <summary>
        /// The status subclasses call this after they set DatabaseObject, so the function name and
        /// these shared settings end up on the same view.
        /// </summary>
        public override void SetInitialViewProperties()
        {
            // Sorting uses the date column's PropertyName, InfractionDate, rather than its
            // database name occurred_on_datetime.
            SortColumn = "InfractionDate";
            UseTableValueFunction = true;
            // The four parameter names pair the school and the viewer with a start and end date.
            // Those dates line up with the Infraction Date filter that BuildFilterList always
            // selects.
            TableValueFunctionQueryParams = new List<string> { "@school_id", "@viewer_id", "@start_date", "@end_date" };
        }

        public override void BuildColumnList()
        {
            // Columns with CanDisplay false, such as the student and author user ids, are still
            // Required, so their values travel with each row without being shown. Grade Level is
            // text, so it sorts by the separate grade_level_sort column, exposed as
            // GradeLevelSort. Sorting the text itself would put "10" before "9". Consequence and
            // Points are the only columns that are not Required.
            Columns = new List<ViewColumn>()
            {
                new ViewColumn()
                {
                    // The filter lookups in BuildFilterList match on DisplayName. Renaming a
                    // display name here changes which column a filter receives.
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
                new ViewColumn()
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
                new ViewColumn()
                {
                    DisplayName = "Student User Id",
                    DatabaseColumn = "student_user_id",
                    DataType = DbType.Int32,
                    Required = true,
                    CanDisplay = false,
                    PropertyName = "StudentUserId"
                },
                new ViewColumn()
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
                new ViewColumn()
                {
                    DisplayName = "Author User Id",
                    DatabaseColumn = "author_user_id",
                    DataType = DbType.Int32,
                    Required = true,
                    CanDisplay = false,
                    PropertyName = "AuthorUserId"
                },
                new ViewColumn()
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
                new ViewColumn()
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
                new ViewColumn()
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
                new ViewColumn()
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
                new ViewColumn()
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
                    SortColumn= "StudentName",
                    Description = "Review Infraction"

                }

            };
        }

        /// <summary>
        /// Must run after BuildColumnList, because each filter's Column is found by searching
        /// Columns by DisplayName. Of the incoming arguments, only schoolId and loggedInUserId are
        /// used, and they go to the infraction type filter.
        /// </summary>
        public override void BuildFilterList(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            Filters = new List<Filter>()
            {
                new InfractionDateFilter()
                {
                    // The date filter is both Selected and flagged FilterAlwaysSelected, and it
                    // filters on occurred_on_datetime for every status view. The type filter below
                    // is selected by default and narrows rows on infraction_id.
                    Category = "Infraction",
                    FilterLabel = "Infraction Date",
                    Column = Columns.FirstOrDefault(c => c.DisplayName == "Infraction Date"),
                    FilterOn = "occurred_on_datetime",
                    Selected = true,
                    FilterAlwaysSelected = true,
                    SelectedOption = 5
                },
                new InfractionTypeFilter(schoolId, loggedInUserId) 
                {
                    Category = "Infraction",
                    FilterLabel = "Infraction Type",
                    Column = Columns.FirstOrDefault(c => c.DisplayName == "Infraction Type"),
                    FilterOn = "infraction_id",
                    Selected = true
                }
            };
        }

        }

        /// <summary>
        /// The five status views below differ only in the function name each one sets. They inherit
        /// the columns, filters, sort and query parameters unchanged.
        /// </summary>
        public class InfractionDeletedDefinition : InfractionReviewDefinition
        {
            public InfractionDeletedDefinition()
            { }

            public InfractionDeletedDefinition(int schoolId, int loggedInUserId)
                : base(schoolId, loggedInUserId)
            {

            }
        /// <summary>
        /// Deleted infractions come from their own function, which is set before base adds the
        /// shared sort and query parameters.
        /// </summary>
        public override void SetInitialViewProperties()
        {
            DatabaseObject = "si_fn_review_infraction_deleted_get";
            base.SetInitialViewProperties();
        }

    }

        public class InfractionDeniedDefinition : InfractionReviewDefinition
        {
            public InfractionDeniedDefinition()
            { }

            public InfractionDeniedDefinition(int schoolId, int loggedInUserId)
                : base(schoolId, loggedInUserId)
            {

            }
        public override void SetInitialViewProperties()
        {
            // Denied infractions come from their own function, which is set before the shared
            // settings are applied by base.
            DatabaseObject = "si_fn_review_infraction_denied_get";
            base.SetInitialViewProperties();
        }

    }

    public class InfractionNoApprovalDefinition : InfractionReviewDefinition
    {
        public InfractionNoApprovalDefinition()
        { }

        public InfractionNoApprovalDefinition(int schoolId, int loggedInUserId)
            : base(schoolId, loggedInUserId)
        {

        }

        public override void SetInitialViewProperties()
        {
            // Infractions that need no approval come from their own function, which is set before
            // base applies the shared sort and parameters.
            DatabaseObject = "si_fn_review_infraction_noapproval_get";
            base.SetInitialViewProperties();
        }
    }
    
    public class InfractionApprovedDefinition : InfractionReviewDefinition
    {
        public InfractionApprovedDefinition()
        { }

        public InfractionApprovedDefinition(int schoolId, int loggedInUserId)
            : base(schoolId, loggedInUserId)
        {

        }

        public override void SetInitialViewProperties()
        {
            // Approved infractions come from their own function, which is set first so the shared
            // setup in base completes the same view.
            DatabaseObject = "si_fn_review_infraction_approved_get";
            base.SetInitialViewProperties();
        }

    }

    public class InfractionPendingDefinition : InfractionReviewDefinition
    {
        public InfractionPendingDefinition()
        { }

        public InfractionPendingDefinition(int schoolId, int loggedInUserId)
            : base(schoolId, loggedInUserId)
        {

        }

        public override void SetInitialViewProperties()
        {
            // Pending infractions come from their own function. As in the other status views, it
            // is set before base applies the shared properties.
            DatabaseObject = "si_fn_review_infraction_pending_get";
            base.SetInitialViewProperties();
        }

    }
}
