/*
 * Defines the schedule-maker enrollment list, read through the table-valued function
 * fn_schedulemaker_student_enrollment and sorted by student name. The function takes @school_id,
 * @duration_id and @advisor_id. The two always-selected filters, Term and Advisor, filter on
 * duration_id and advisor_id, matching the last two parameters. The other filters narrow the list
 * by grade level, gender, boarding or day, and enrollment status, and a single Edit action opens a
 * student by StudentId. Filters find their columns by DisplayName, so BuildColumnList must run
 * before BuildFilterList.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace sellaRel.nFilterableView.nSchedule
{
    public class ScheduleMakerEnrollmentDefinition : FilterableView
    {
        public ScheduleMakerEnrollmentDefinition()
        {

        }

        /// <summary>
        /// Unlike the payments view, passes the filter context on to the base; the term, grade
        /// level and advisor filters also receive it.
        /// </summary>
        public ScheduleMakerEnrollmentDefinition(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
            : base(schoolId, loggedInUserId, filterContext)
        {

        }

        public override void SetInitialViewProperties()
        {
            this.DatabaseObject = "fn_schedulemaker_student_enrollment";
            // StudentNameSort is the property backed by student_name_sort, so rows sort on the
            // sort form of the name rather than the displayed one.
            this.SortColumn = "StudentNameSort";
            this.UseTableValueFunction = true;
            // These names line up with the FilterOn values duration_id and advisor_id used by the
            // Term and Advisor filters below.
            this.TableValueFunctionQueryParams = new List<string> { "@school_id", "@duration_id", "@advisor_id" };
        }

        public override void BuildColumnList()
        {
            // Student Id is marked required yet hidden, and it supplies the StudentId the Edit
            // action uses. Term is hidden and exists so the Term filter has a column. Grade level
            // carries grade_id as a second extra column, which is the field GradeLevelFilter
            // filters on.
            this.Columns = new List<ViewColumn>
            {
                new ViewColumn{ DisplayName = "Student Id", DatabaseColumn = "student_user_id", DataType = DbType.Int32, Required = true, CanDisplay = false, PropertyName = "StudentId", Width = 100, Description = "Id of the student"},
                new ViewColumn{ DisplayName = "Student", DatabaseColumn = "student_name", DataType = DbType.String, Selected = true, CanDisplay = true, ColumnOrder = 2, PropertyName = "StudentNameDisplay", SortColumn = "StudentNameSort", Width = 175, DisplayLink = true, Description = "Name of the student", AdditionalDatabaseColumn = "student_name_sort"},
                new ViewColumn{ DisplayName = "Grade level", DatabaseColumn = "grade_level_name", DataType = DbType.String, Selected = true, CanDisplay = true, ColumnOrder = 3, PropertyName = "GradeDescription", Width = 100, Description = "Student's current grade", SortColumn = "GradeLevelSort", AdditionalDatabaseColumn = "grade_level_sort", AdditionalDatabaseColumn2 = "grade_id"},
                new ViewColumn{ DisplayName = "Advisor", DatabaseColumn = "all_advisors", DataType = DbType.Int32, Selected = true, CanDisplay = true, ColumnOrder = 4, PropertyName = "Advisor", Width = 150, Description = "Student's advisors"},
                new ViewColumn{ DisplayName = "Status", DatabaseColumn = "status", DataType = DbType.Int32, Selected = true, CanDisplay = true, ColumnOrder = 5, PropertyName = "Status", Width = 150, Description = "Student's enrollment status"},
                new ViewColumn{ DisplayName = "Status detail", DatabaseColumn = "status_detail", DataType = DbType.String, Selected = true, CanDisplay = true, ColumnOrder = 6, PropertyName = "StatusDetail", Width = 200, Description = "Additional details about the student's enrollment status"},
                new ViewColumn{DisplayName = "Term", DatabaseColumn = "duration_id", DataType = DbType.Int32, CanDisplay = false, PropertyName = "DurationId"},
                new ViewColumn{ DisplayName = "Gender", DatabaseColumn = "gender_ind", DataType = DbType.Int32, CanDisplay = true, ColumnOrder = 7, PropertyName = "Gender", Width = 90},
                new ViewColumn{ DisplayName = "Boarding or day", DatabaseColumn = "boarding_or_day_ind", DataType = DbType.Int32, CanDisplay = true, ColumnOrder = 8, PropertyName = "BoardingOrDay", Width = 90}
            };
        }

        public override void BuildFilterList(int schoolId, int loggedInUserId, Dictionary<string, string> filterContext)
        {
            // Each filter gets a distinct UserDefinedId from 1 to 6. Term and Advisor start
            // selected and are marked FilterAlwaysSelected, unlike the other four.
            this.Filters = new List<nFilterableView.nFilter.Filter>
            {
                 new nFilterableView.nFilter.nSchoolInfo.TermFilter(schoolId, loggedInUserId, filterContext){ Category = "Student", Column = Columns.FirstOrDefault(c => c.DisplayName == "Term"),
                     UseViewerId = true, FilterAlwaysSelected = true, Selected = true, FilterLabel = "Term", FilterOn = "duration_id", UserDefinedId = 1 },

                 new nFilterableView.nFilter.nSchoolInfo.GradeLevelFilter(schoolId, loggedInUserId, filterContext) { Category = "Student", Column = Columns.FirstOrDefault(c => c.DisplayName == "Grade level"),
                 UseViewerId = true, FilterLabel = "Grade level", SelectedOption = -10, FilterOn = "grade_id", UserDefinedId = 2 },

                 new nFilterableView.nFilter.nUserManagement.GenderFilter { Category = "Student", Column = Columns.FirstOrDefault(c => c.DisplayName == "Gender"),
                 FilterLabel = "Gender", SelectedOption = -10, FilterOn = "gender_ind", UserDefinedId = 3 },

                 new nFilterableView.nFilter.nUserManagement.BoardingOrDayFilter { Category = "Student", Column = Columns.FirstOrDefault(c => c.DisplayName == "Boarding or day"),
                 FilterLabel = "Boarding or day", SelectedOption = -10, FilterOn = "boarding_or_day_ind", UserDefinedId = 4 },
                 
                 new nFilterableView.nFilter.nAdvisory.AdvisorFilter(schoolId, loggedInUserId, filterContext){ Category = "Student", Column = Columns.FirstOrDefault(c => c.DisplayName == "Advisor"),
                 UseViewerId = true, FilterAlwaysSelected = true, Selected = true, FilterLabel = "Advisor", SelectedOption = -10, FilterOn = "advisor_id", UserDefinedId = 5 },
                 
                 new nFilterableView.nFilter.nSchedule.ScheduleMakerEnrollmentStatusFilter { Category = "Schedule", Column = Columns.FirstOrDefault(c => c.DisplayName == "Status"),
                 FilterLabel = "Status", SelectedOption = -10, FilterOn = "status", UserDefinedId = 6 }
            };

            // Actions are set here in BuildFilterList rather than with the columns;
            // ContextProperty names the StudentId property the Edit action receives.
            this.Actions = new List<ViewAction>
            {
                 new ViewAction { DisplayName = "Edit", Css = "action-edit-list", ContextProperty = "StudentId"}
            };
        }
    }
}
